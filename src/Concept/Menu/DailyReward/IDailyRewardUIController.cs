/*
 * Controller interface for the daily reward popup, adding the claim button handler.
 */
using Brarorix.Concept.Common.BaseUIClasses;

namespace Brarorix.Concept.Menu.DailyReward {

    public interface IDailyRewardUIController : IUIController {

        void GetRewardButtonPressed();
    }
}
