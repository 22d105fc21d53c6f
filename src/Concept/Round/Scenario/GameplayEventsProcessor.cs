/*
 * Fans each gameplay event out to a fixed array of IGameplayEvents listeners through the shared
 * Each helper, with one call per listener in array order. Because it is an IGameplayEvents itself,
 * it can stand wherever a single listener is expected. Enemy kills and headshots first bump the
 * daily task counters, which receive no enemy type, and only then reach the listeners.
 */
using System;
using Brarorix.Concept.Global.DailyTasks;

namespace Brarorix.Concept.Round.Scenario
{
    /// <summary>
    /// Hands each gameplay event on to every listener of the round, and the kills and headshots
    /// to the daily tasks.
    /// </summary>
    public class GameplayEventsProcessor : IGameplayEvents
    {
        private readonly IGameplayEvents[] listeners;
        private readonly IDailyTasksManager dailyTasksManager;

        /// <summary>
        /// The array is kept by reference, so later writes into its slots are seen. A null array
        /// makes every event throw.
        /// </summary>
        public GameplayEventsProcessor(IGameplayEvents[] listeners, IDailyTasksManager dailyTasksManager)
        {
            this.listeners = listeners;
            this.dailyTasksManager = dailyTasksManager;
        }

        public void MoneyCollected(int count) => Each(events => events.MoneyCollected(count));
        public void PlayerHPChanged(float newValue) => Each(events => events.PlayerHPChanged(newValue));
        public void PlayerDie() => Each(events => events.PlayerDie());
        public void PlayerReachedFinalRoutePoint() => Each(events => events.PlayerReachedFinalRoutePoint());
        public void BossDie() => Each(events => events.BossDie());
        public void BossReachedFinalRoutePoint() => Each(events => events.BossReachedFinalRoutePoint());
        public void BossFinishActions() => Each(events => events.BossFinishActions());
        public void ScenarioEnd() => Each(events => events.ScenarioEnd());

        public void EnemyKilled(string enemyType)
        {
            dailyTasksManager.EnemyKilled();
            Each(events => events.EnemyKilled(enemyType));
        }

        public void HeadshotPerformed(string enemyType)
        {
            dailyTasksManager.MakeHeadshot();
            Each(events => events.HeadshotPerformed(enemyType));
        }

        /// <summary>
        /// No listener is shielded. An exception stops the loop, later listeners miss that event,
        /// and the exception reaches the caller.
        /// </summary>
        private void Each(Action<IGameplayEvents> action)
        {
            foreach (var events in listeners)
                action(events);
        }
    }
}
