/*
 * Base of the scene events, carrying the Scene they concern.
 */
using Brarorix.Concept.Common;
using UnityEngine.SceneManagement;

namespace Brarorix.Concept.Global.LoadScene
{
    public class SceneEvent : BaseEvent
    {
        public Scene Scene;
    }
}
