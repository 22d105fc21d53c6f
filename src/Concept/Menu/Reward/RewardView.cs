/*
 * Turns each goods entry into a pooled item that shows that goods' icon and count, first returning
 * any items already shown. The items go back to the pool on close. A single reward takes the same
 * path as a map with one entry.
 */
using System.Collections.Generic;
using UnityEngine;
using Brarorix.Injectro.Core;
using Brarorix.Concept.Common.BaseUIClasses;
using Brarorix.Concept.Common.Pool;
using Brarorix.Concept.Global.Goods;
using Brarorix.Concept.Global.Items;
using Brarorix.Concept.Menu.DailyReward;

namespace Brarorix.Concept.Menu.Reward {

    /// <summary>
    /// Popup listing each reward's icon and count; its button calls Close.
    /// </summary>
    public class RewardView : BaseView, IRewardView, IBean {

        [SerializeField] private RectTransform rewardsPlace = null;
        [SerializeField] private RewardUIInfo rewardItemPrefab = null;
        [Inject] private IPoolManager poolManager;
        [Inject] private IItemManager itemManager;
        /// <summary>
        /// The items currently shown; they stay here until ReturnItems gives them back to the pool.
        /// </summary>
        private readonly List<RewardUIInfo> items = new List<RewardUIInfo>();


        public void OpenWithSingleReward(GoodsType rewardType, int count) {
            OpenWithRewards(new Dictionary<GoodsType, int> { { rewardType, count } });
        }

        public void OpenWithRewards(Dictionary<GoodsType, int> rewards) {
            // Clears earlier items first, so a second call while the popup is open replaces the
            // list instead of adding to it.
            ReturnItems();
            foreach (var reward in rewards) {
                var item = poolManager.GetFromPool(rewardItemPrefab);
                item.transform.SetParent(rewardsPlace);
                item.SetReward(new RewardInfo { Image = itemManager.GetItemConfig(reward.Key).Icon, Count = reward.Value });
                items.Add(item);
            }
            // Opens only when closed, so refilling a popup that is already open does not call Open
            // again.
            if (!IsOpened)
                Open();
        }

        public override void Close() {
            base.Close();
            // Items return to the pool after base.Close has run.
            ReturnItems();
        }

        public override IUIController GetCurrentController() {
            return null;
        }

        public override ViewType GetViewType() {
            return ViewType.PopUp;
        }

        private void ReturnItems() {
            items.ForEach(item => poolManager.ReturnToPool(item));
            items.Clear();
        }
    }
}
