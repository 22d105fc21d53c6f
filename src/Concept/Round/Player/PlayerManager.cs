using Brarorix.Concept.Round.Camera;
using Brarorix.Concept.Round.Scenario;
using Brarorix.Injectro.Core;
using UnityEngine;

namespace Brarorix.Concept.Round.Player
{
    /// <summary>
    /// The player of the round: its transform, health and muzzle. Each change of health goes to
    /// every gameplay-events bean of the scene.
    /// </summary>
    [Singleton]
    public class PlayerManager : MonoBehaviour, IPlayerManager
    {
        [SerializeField] private float maxHealth = 100f;
        [SerializeField] private Transform muzzle;

        [Inject] private ICameraManager cameraManager;
        [Inject] private IGameplayEvents[] gameplayEvents;

        private float health;

        private void Awake()
        {
            health = maxHealth;
        }

        public Vector3 GetCurrentPlayerPosition()
        {
            return transform.position;
        }

        /// <summary>
        /// A dead player takes no more hits.
        /// </summary>
        public void HitPlayer(float damage, Vector3 position)
        {
            if (!IsPlayerAlive())
                return;

            health = Mathf.Max(health - damage, 0f);
            foreach (var events in gameplayEvents)
                events.PlayerHPChanged(health);
            if (health > 0f)
                return;
            foreach (var events in gameplayEvents)
                events.PlayerDie();
        }

        public bool IsPlayerAlive()
        {
            return health > 0f;
        }

        public bool AvailableToShoot()
        {
            return IsPlayerAlive();
        }

        public Transform GetMuzzleTransform()
        {
            return muzzle;
        }

        public Vector3 GetMuzzlePoint()
        {
            return muzzle.position;
        }

        /// <summary>
        /// The point of the camera's shoot ray nearest to the muzzle, so the line-of-fire check
        /// starts at the gun without the parallax of the over-the-shoulder camera.
        /// </summary>
        public Vector3 GetProjectionMuzzlePoint()
        {
            var ray = cameraManager.GetShootRay();
            return ray.origin + ray.direction * Vector3.Dot(muzzle.position - ray.origin, ray.direction);
        }

        /// <summary>
        /// Turns the player toward the hit, about the vertical axis only.
        /// </summary>
        public void PlayerShoot(Vector3 hitPosition)
        {
            var direction = hitPosition - transform.position;
            direction.y = 0f;
            if (direction.sqrMagnitude > 0.0001f)
                transform.rotation = Quaternion.LookRotation(direction);
        }
    }
}
