using Brarorix.Concept.Common.BaseUIClasses;

namespace Brarorix.Concept.Menu.DailyReward {

    public interface IDailyRewardView : IView {
    }
}
