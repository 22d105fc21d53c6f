namespace Brarorix.Concept.Round.Scenario
{
    /// <summary>
    /// The events of a round that its scenario and status listen to.
    /// </summary>
    public interface IGameplayEvents
    {
        void MoneyCollected(int count);
        void EnemyKilled(string enemyType);
        void HeadshotPerformed(string enemyType);
        void PlayerHPChanged(float newValue);
        void PlayerDie();
        void PlayerReachedFinalRoutePoint();
        void BossDie();
        void BossReachedFinalRoutePoint();
        void BossFinishActions();
        void ScenarioEnd();
    }
}
