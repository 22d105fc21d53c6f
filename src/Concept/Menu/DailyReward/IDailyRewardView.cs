using Brarorix.Concept.Common.BaseUIClasses;

namespace Brarorix.Concept.Menu.DailyReward {

    public interface IDailyRewardView : IView {

        /// <summary>
        /// Draws a week's tiles: the days before currentDay are claimed, currentDay is highlighted
        /// while its reward can be claimed.
        /// </summary>
        void DrawWeek(RewardInfo[][] days, int currentDay, bool isCurrentAvailable);
    }
}
