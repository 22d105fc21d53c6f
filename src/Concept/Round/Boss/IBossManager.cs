namespace Brarorix.Concept.Round.Boss
{
    using Swarm;
    using Injectro.Core;
    using UnityEngine;

    public interface IBossManager : IBean, IHitTransmitter
    {
        void SpawnBoss(BaseBoss boss, Vector3 position, Quaternion rotation);
        void MoveOnRoute(Transform[] route);

        /// <summary>
        /// A count of -1 runs the action with no end; a positive count ends with OnFinishCountedActions.
        /// </summary>
        void StartActionByID(int id, int count);

        /// <summary>
        /// The boss celebrates.
        /// </summary>
        void PlayerLose();
    }
}
