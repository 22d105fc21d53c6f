/*
 * View contract for the reward popup, opened with one goods type and count or with a map of
 * several.
 */
using System.Collections.Generic;
using Brarorix.Concept.Common.BaseUIClasses;
using Brarorix.Concept.Global.Goods;

namespace Brarorix.Concept.Menu.Reward
{
    public interface IRewardView : IView
    {
        void OpenWithSingleReward(GoodsType rewardType, int count);
        void OpenWithRewards(Dictionary<GoodsType, int> rewards);
    }
}
