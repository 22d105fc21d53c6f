/*
 * Tournament bean contract: it records a completed tournament mission's reward and tells whether a
 * tournament id is available.
 */
using Brarorix.Concept.Menu.Missions;
using Brarorix.Injectro.Core;

namespace Brarorix.Concept.Menu.Tournament
{
    public interface ITournamentManager : IBean
    {
        void TournamentMissionCompleted(MissionReward reward, int tournamentId);
        bool IsTournamentAvailable(int tournamentId);
    }
}
