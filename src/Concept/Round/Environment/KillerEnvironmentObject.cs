using UnityEngine;

namespace Brarorix.Concept.Round.Environment
{
    // Environment objects which with necessity to hurt character constantly
    public class KillerEnvironmentObject : BaseEnvironmentObject
    {
        /// <summary>
        /// Player and enemies inside killRadius take damagePerSecond continuously.
        /// </summary>
        [SerializeField] private float killRadius = 1.0f;
        [SerializeField] private float damagePerSecond = 5.0f;

        public float GetKillRadius(){ return killRadius; }
        public float GetDamagePerSecond(){ return damagePerSecond; }
    }
}
