/*
 * A breakable object that, on destruction, deals ExplosionDamage to hittables within
 * ExplosionRadius.
 */
using UnityEngine;

namespace Brarorix.Concept.Round.Environment
{
    // Environment objects with explosion
    public class DetonateEnvironmentObject : BreakingEnvironmentObject
    {
        public float ExplosionRadius;
        public float ExplosionDamage;
    }
}
