using Brarorix.Injectro.Core;

namespace Brarorix.Concept.Menu.DailyReward {

    public interface IDailyRewardManager : IBean {

        bool RewardAvailable();
        /// <summary>
        /// The day to claim next in its week, from 0 to 6.
        /// </summary>
        int GetCurrentDayIndex();
        int GetCurrentWeekIndex();
        /// <summary>
        /// Stores the claim time and moves on to the next day, and after the seventh to the next week.
        /// </summary>
        void RewardTaken();
    }
}
