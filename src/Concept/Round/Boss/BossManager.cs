/*
 * Keeps at most one boss alive at a time and links it to the player, the swarm, the scenario and
 * the HP display. Spawning returns any current boss to the pool, then takes, initializes and
 * registers the new one as a moving swarm obstacle and shows its HP bar. Each frame the boss gets
 * the player's position as both target and facing, and its obstacle follows it. Hits go through
 * TransmitHit, which damages the boss, refreshes the bar and raises an HP event. The boss reports
 * its death back through OnBossDie, which informs the scenario and clears everything.
 */
using System;

namespace Brarorix.Concept.Round.Boss
{
    using Common.Pool;
    using Player;
    using Swarm;
    using Scenario;
    using GameUI;
    using Injectro.Core;
    using UnityEngine;
    using Common;
    using Global.LoadScene;

    [Singleton]
    public class BossManager : MonoBehaviour, IBossManager, IBossFinishAction, IPostResolved, IHitTransmitter, IEventController<BossHPChangedEvent>
    {
        [Inject]
        private InjectroContext context;
        [Inject]
        private IPoolManager poolManager;
        [Inject]
        private IPlayerManager playerManager;
        [Inject]
        private ISwarmManager swarmManager;
        [Inject]
        private IScenarioManager scenarioManager;
        [Inject]
        private IGameUIController gameUiController;
        [Inject]
        private ILoadSceneManager loadSceneManager;

        private BaseBoss currentBoss;

        private EventController<BossHPChangedEvent> eventController;

        /// <summary>
        /// -1 means no obstacle is registered.
        /// </summary>
        private int bossObstacleID = -1;

        public void SpawnBoss(BaseBoss boss, Vector3 position, Quaternion rotation)
        {
            if (boss == null)
                return;
            // The previous boss is cleared first, so its obstacle and pooled object are released
            // before the ID is overwritten.
            BossReturnToPool();
            currentBoss = poolManager.GetFromPool<BaseBoss>(boss);
            currentBoss.transform.SetParent(transform);
            // The manager passes itself as the finish action, so the boss's death and finished
            // actions call back into it.
            currentBoss.Init(context, this, position, rotation);
            bossObstacleID = swarmManager.AddDynamicObstacle(currentBoss.GetBossTransform().position, currentBoss.BossObstacleRadius);
            gameUiController.ShowBossHPDisplay(currentBoss.BossMaxHp, currentBoss.BossName);
            // The display is sized to max HP first and then filled with current HP.
            gameUiController.UpdateBossHPDisplay(currentBoss.BossHP);
        }

        public void BanishCurrentBoss()
        {
            BossReturnToPool();
            gameUiController.HideBossHPDisplay();
        }

        public void MoveOnRoute(Transform[] route)
        {
            if (currentBoss == null)
                return;
            currentBoss.MoveOnRoute(route);
        }

        public void StartActionByID(int id)
        {
            // A count of -1 matches the boss's own default count.
            StartActionByID(id, -1);
        }

        public void StartActionByID(int id, int count)
        {
            currentBoss.StartActionByID(id, count);
        }

        public void PlayerLose()
        {
            if (currentBoss == null)
                return;
            currentBoss.Celebrate();
        }

        public Vector3 GetBossPosition()
        {
            if (currentBoss == null)
                return Vector3.zero;
            return currentBoss.GetBossTransform().position;
        }

        public void PostResolved()
        {
            // Listeners can only be added after PostResolved has created the controller.
            eventController = new EventController<BossHPChangedEvent>(loadSceneManager, true);
        }

        public void AddListener(BossHPChangedEvent baseEvent, Action<BossHPChangedEvent> action, EventContextType eventContextType = EventContextType.Scene)
        {
            eventController.AddListener(baseEvent, action, eventContextType);
        }

        public void RemoveListener(BossHPChangedEvent baseEvent, Action<BossHPChangedEvent> action, EventContextType eventContextType = EventContextType.Scene)
        {
            eventController.RemoveListener(baseEvent, action, eventContextType);
        }

        private void Update()
        {
            if (currentBoss == null)
                return;
            var bossPosition = currentBoss.GetBossTransform().position;
            var playerPosition = playerManager.GetCurrentPlayerPosition();
            currentBoss.SetTargetPosition(playerPosition);
            // Facing is the vector from the boss to the player; it is not normalized here.
            currentBoss.SetLookAtDirection(playerPosition - bossPosition);
            swarmManager.UpdateDynamicObstacle(bossObstacleID, bossPosition);
        }

        public void OnFinishCountedActions()
        {
            scenarioManager.GetEventsProcessor().BossFinishActions();
        }

        public void OnBossDie()
        {
            scenarioManager.GetEventsProcessor().BossDie();
            BossReturnToPool();
            gameUiController.HideBossHPDisplay();
        }

        public void TransmitHit(Hittable hittable, float damage, Vector3 hitPoint, bool silent = false)
        {
            if (currentBoss == null)
                return;
            currentBoss.BossHit(hittable, damage, hitPoint);
            // The display is refreshed after the damage, so it shows the new HP, which can be zero
            // or below.
            gameUiController.UpdateBossHPDisplay(currentBoss.BossHP);
            eventController.RaiseEvent(new BossHPChangedEvent());
        }

        private void BossReturnToPool()
        {
            if (currentBoss == null)
                return;
            // The obstacle is removed with the old ID before the ID is reset, and Deinit runs
            // before the boss goes back to the pool.
            swarmManager.RemoveDynamicObstacle(bossObstacleID);
            currentBoss.Deinit();
            poolManager.ReturnToPool(currentBoss);
            currentBoss = null;
            bossObstacleID = -1;
        }
    }
}
