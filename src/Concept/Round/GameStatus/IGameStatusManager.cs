/*
 * Round status bean contract that hears gameplay events and reports kills, headshots and collected
 * money.
 */
using Brarorix.Injectro.Core;
using Brarorix.Concept.Round.Scenario;

namespace Brarorix.Concept.Round.GameStatus
{
    public interface IGameStatusManager : IBean, IGameplayEvents
    {
        int GetKillCount();
        int GetHeadshotCount();
        int GetCollectedMoneyCount();
    }
}
