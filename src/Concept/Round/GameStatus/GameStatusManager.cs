using Brarorix.Injectro.Core;
using UnityEngine;
using Brarorix.Concept.Round.Scenario;

namespace Brarorix.Concept.Round.GameStatus
{
    /// <summary>
    /// The manager class which serves all players game-status. Based on IGameplayEvents
    /// </summary>
    [Singleton]
    public class GameStatusManager : MonoBehaviour, IGameStatusManager, IGameplayEvents
    {
        /// <summary>
        /// Counts start at zero for each scene instance; the kill and headshot counts only go up.
        /// </summary>
        private int killCount = 0;
        private int headshotCount = 0;
        private int collectedMoney = 0;

        /// <summary>
        /// Money is added as given, so a negative count lowers the total.
        /// </summary>
        public void MoneyCollected(int count)
        {
            collectedMoney += count;
        }

        public void EnemyKilled(string enemyType)
        {
            ++killCount;
        }

        public void HeadshotPerformed(string enemyType)
        {
            ++headshotCount;
        }

        public void PlayerHPChanged(float newValue)
        {

        }

        public void PlayerDie()
        {

        }

        public void PlayerReachedFinalRoutePoint()
        {

        }

        public void BossDie()
        {

        }

        public void BossReachedFinalRoutePoint()
        {

        }

        public void BossFinishActions()
        {

        }

        public void ScenarioEnd()
        {

        }

        public int GetKillCount() { return killCount; }
        public int GetHeadshotCount() { return headshotCount; }
        public int GetCollectedMoneyCount() { return collectedMoney; }
    }

}
