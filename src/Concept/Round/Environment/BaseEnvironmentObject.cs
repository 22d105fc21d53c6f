/*
 * A hittable scene object carrying the ID that EnvironmentManager assigns and the sound and effect
 * names played on hit.
 */
using UnityEngine;

namespace Brarorix.Concept.Round.Environment
{
    // Base class for environment objects
    public class BaseEnvironmentObject : Swarm.Hittable
    {
        public int ObjectID = 0;
        [SelectiveString("SoundTypes")] public string HitSoundType = null;
        [SelectiveString("VisualEffect")] public string HitVisualEffect = null;
    }
}
