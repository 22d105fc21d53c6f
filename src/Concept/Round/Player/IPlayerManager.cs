using Brarorix.Injectro.Core;
using UnityEngine;

namespace Brarorix.Concept.Round.Player
{
    public interface IPlayerManager : IBean
    {
        Vector3 GetCurrentPlayerPosition();
        void HitPlayer(float damage, Vector3 position);
        bool IsPlayerAlive();

        /// <summary>
        /// False while the player cannot fire (for example when dead).
        /// </summary>
        bool AvailableToShoot();

        Transform GetMuzzleTransform();
        Vector3 GetMuzzlePoint();

        /// <summary>
        /// The muzzle point as used for aiming: the origin of the line-of-fire check.
        /// </summary>
        Vector3 GetProjectionMuzzlePoint();

        /// <summary>
        /// Told after each trigger pull with the last bullet's hit position.
        /// </summary>
        void PlayerShoot(Vector3 hitPosition);
    }
}
