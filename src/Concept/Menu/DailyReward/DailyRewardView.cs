/*
 * Redraws the week from pooled objects. Every reward item and tile drawn earlier is returned to
 * the pool first, then each day gets pooled reward items and a pooled tile parented to tilesPlace.
 * drawnItems keeps everything drawn so the next call can return it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Brarorix.Injectro.Core;
using Brarorix.Concept.Common.BaseUIClasses;
using Brarorix.Concept.Common.Pool;

namespace Brarorix.Concept.Menu.DailyReward {

    /// <summary>
    /// Popup with the week's day tiles, each listing its rewards; its claim button calls the
    /// controller's GetRewardButtonPressed.
    /// </summary>
    public class DailyRewardView : BaseView, IDailyRewardView, IBean {

        [SerializeField] private RectTransform tilesPlace = null;
        [SerializeField] private DayRewardUIItem tilePrefab = null;
        [SerializeField] private RewardUIInfo rewardPrefab = null;
        [Inject] private IDailyRewardUIController controller;
        [Inject] private IPoolManager poolManager;
        private readonly List<Component> drawnItems = new List<Component>();


        public override IUIController GetCurrentController() {
            return controller;
        }

        public override ViewType GetViewType() {
            return ViewType.PopUp;
        }

        public void DrawWeek(RewardInfo[][] days, int currentDay, bool isCurrentAvailable) {
            // Returning the earlier items first keeps repeated DrawWeek calls from piling up
            // tiles.
            drawnItems.ForEach(item => poolManager.ReturnToPool(item));
            drawnItems.Clear();
            for (int i = 0; i < days.Length; i++) {
                var rewards = days[i].Select(info => {
                    var rewardItem = poolManager.GetFromPool(rewardPrefab);
                    rewardItem.SetReward(info);
                    return rewardItem;
                }).ToList();
                var tile = poolManager.GetFromPool(tilePrefab);
                tile.transform.SetParent(tilesPlace);
                // With currentDay 2, tiles 0 and 1 show as taken, tile labels run from 1, and only
                // tile 2 is claimable, and only when isCurrentAvailable is true.
                tile.SetItem(rewards, i < currentDay, i + 1, i == currentDay && isCurrentAvailable);
                drawnItems.AddRange(rewards);
                drawnItems.Add(tile);
            }
        }
    }
}
