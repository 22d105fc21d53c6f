using System.Collections.Generic;
using Brarorix.Injectro.Core;

namespace Brarorix.Concept.Menu.Missions
{
    public interface IMissionsManager : IBean
    {
        List<MissionsLine> GetAvailableMissionsLines();
        bool IsRoundPassed(int id);
        /// <summary>
        /// Whole seconds until the next challenge; zero or less once it is open.
        /// </summary>
        int ChallengeRemainingCooldown();
        bool IsNeedReduceRewardOnReplay(MissionsLineType lineType);
        void GetCurrentSupportLineInfo(out int roundIndex, out float reward, out float power);
    }
}
