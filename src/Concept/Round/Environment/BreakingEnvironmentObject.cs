/*
 * An environment object with hit points: at zero, the manager disables it and plays its destroy
 * sound and effect.
 */
using UnityEngine;

namespace Brarorix.Concept.Round.Environment
{
    // Environment objects that can be broken
    public class BreakingEnvironmentObject : BaseEnvironmentObject
    {
        public float MaxHP;
        [SelectiveString("SoundTypes")] public string DestroySoundType = null;
        [SelectiveString("VisualEffect")] public string DestroyVisualEffect = null;
    }
}
