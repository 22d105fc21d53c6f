using System;
using Brarorix.Concept.Global.Goods;

namespace Brarorix.Concept.Menu.DailyReward {

    /// <summary>
    /// One day of a reward table: the goods given together and their counts.
    /// </summary>
    [Serializable]
    public class DailyRewardDay {

        public DailyRewardItem[] Rewards;
    }

    [Serializable]
    public class DailyRewardItem {

        public GoodsType Type;
        public int Count;
    }
}
