/*
 * Picks the current week out of a flat serialized reward table, shows it through the view, and on
 * a claim pays out that day's rewards through the goods manager. It then tells the manager the
 * reward was taken and opens the reward popup with the same rewards.
 */
using System.Linq;
using UnityEngine;
using Brarorix.Injectro.Core;
using Brarorix.Concept.Common.BaseUIClasses;
using Brarorix.Concept.Global.Goods;
using Brarorix.Concept.Global.Items;
using Brarorix.Concept.Menu.Reward;

namespace Brarorix.Concept.Menu.DailyReward {

    /// <summary>
    /// Draws the current week and gives the day's rewards once the manager says one is available.
    /// </summary>
    [Singleton]
    public class DailyRewardUIController : BaseUIController, IDailyRewardUIController {

        /// <summary>
        /// Weeks of seven days one after the other; after the last week the table starts again.
        /// </summary>
        [SerializeField] private DailyRewardDay[] rewardTable = null;
        [Inject] private IDailyRewardView view;
        [Inject] private IDailyRewardManager dailyRewardManager;
        [Inject] private IGoodsManager goodsManager;
        [Inject] private IItemManager itemManager;
        [Inject] private IRewardView rewardView;


        public override void OnOpen() {
            base.OnOpen();
            DrawWeek();
        }

        public void GetRewardButtonPressed() {
            // Ignores presses while no reward is available, so a reward can't be claimed twice in
            // a day.
            if (!dailyRewardManager.RewardAvailable())
                return;
            // The day index is read before RewardTaken advances it, so the rewards paid are the
            // ones of the day just claimed.
            var rewards = GetWeek()[dailyRewardManager.GetCurrentDayIndex()].Rewards;
            foreach (var reward in rewards)
                goodsManager.GiveUniversalReward(reward.Type, reward.Count);
            dailyRewardManager.RewardTaken();
            // ToDictionary throws if one day lists the same reward type twice.
            rewardView.OpenWithRewards(rewards.ToDictionary(reward => reward.Type, reward => reward.Count));
            // Redraws only while the popup is open, so the claimed day shows as taken.
            if (IsOpened)
                DrawWeek();
        }

        private DailyRewardDay[] GetWeek() {
            // Integer division: a 21-entry table gives 3 weeks, and week index 4 maps to 4 % 3 =
            // 1, entries 7 to 13. Entries past the last full week are never shown, and a table of
            // fewer than 7 entries makes weeksCount 0, so the modulo throws DivideByZeroException.
            var weeksCount = rewardTable.Length / DailyRewardManager.DaysInWeek;
            var week = dailyRewardManager.GetCurrentWeekIndex() % weeksCount;
            return rewardTable.Skip(week * DailyRewardManager.DaysInWeek).Take(DailyRewardManager.DaysInWeek).ToArray();
        }

        private void DrawWeek() {
            var days = GetWeek().Select(day => day.Rewards.Select(reward => new RewardInfo {
                Image = itemManager.GetItemConfig(reward.Type).Icon,
                Count = reward.Count,
            }).ToArray()).ToArray();
            // The view also gets the current day and whether it can be claimed now.
            view.DrawWeek(days, dailyRewardManager.GetCurrentDayIndex(), dailyRewardManager.RewardAvailable());
        }
    }
}
