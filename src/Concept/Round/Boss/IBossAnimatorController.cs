namespace Brarorix.Concept.Round.Boss
{
    using UnityEngine;

    public interface IBossAnimatorController
    {
        /// <summary>
        /// x is the speed along the boss's forward, y along its right, as fractions of its move
        /// speed.
        /// </summary>
        void UpdateMoveVector(Vector2 moveVector);

        void SetAnimatorState(BossAnimationState state);
    }
}
