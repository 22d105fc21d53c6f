namespace Brarorix.Concept.Round.Boss
{
    using System;
    using Scenario;
    using Injectro.Core;
    using UnityEngine;

    /// <summary>
    /// The boss of a boss round: spawned when the scenario's last wave is cleared, sent along its
    /// route, running its actions one after another (a counted one until it reports them
    /// finished). Its death lets the scenario end the round; the player's death makes it celebrate.
    /// </summary>
    [Singleton]
    public class BossStage : MonoBehaviour, IScenarioStage, IGameplayEvents
    {
        public BaseBoss Boss;
        public Transform SpawnPoint;
        public Transform[] Route;
        public BossAction[] Actions;

        [Inject] private IBossManager bossManager;

        private Action next;
        private int currentAction;

        public bool WaveCleared(bool lastWave, Action next)
        {
            if (!lastWave)
                return false;

            this.next = next;
            bossManager.SpawnBoss(Boss, SpawnPoint.position, SpawnPoint.rotation);
            bossManager.MoveOnRoute(Route);
            StartAction(0);
            return true;
        }

        public void BossFinishActions()
        {
            StartAction(currentAction + 1);
        }

        public void BossDie()
        {
            next?.Invoke();
            next = null;
        }

        public void PlayerDie()
        {
            bossManager.PlayerLose();
        }

        private void StartAction(int index)
        {
            currentAction = index;
            if (index < Actions.Length)
                bossManager.StartActionByID(Actions[index].ID, Actions[index].Count);
        }

        public void MoneyCollected(int count) { }
        public void EnemyKilled(string enemyType) { }
        public void HeadshotPerformed(string enemyType) { }
        public void PlayerHPChanged(float newValue) { }
        public void PlayerReachedFinalRoutePoint() { }
        public void BossReachedFinalRoutePoint() { }
        public void ScenarioEnd() { }
    }

    /// <summary>
    /// An action of the boss's action type (SimpleBossActionTypes or PencilBossActionTypes) and
    /// how many times it runs (-1: until the boss dies).
    /// </summary>
    [Serializable]
    public class BossAction
    {
        public int ID;
        public int Count = -1;
    }
}
