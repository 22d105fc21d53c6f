/*
 * Builds the daily reward: its manager, its controller with a two-week reward table, a day tile
 * prefab, and an inactive view that lays tiles and reward items into a "Days" container. The
 * tile's fields are filled by hand, and its three states each use one palette colour for both
 * contour and title. The reward item prefab is shared with the reward popup through
 * DailyTasksStart.
 */
using System.Collections.Generic;
using System.Linq;
using Brarorix.Concept.Common.BaseUIClasses.CustomizableUI;
using Brarorix.Concept.Global.Goods;
using Brarorix.Concept.Menu.DailyReward;
using UnityEngine;
using UnityEngine.UI;

namespace Brarorix.Concept.Global.Start
{
    /// <summary>
    /// The objects and data of the daily reward.
    /// </summary>
    public static class DailyRewardStart
    {
        public static void BuildMenu(SceneBuilder builder)
        {
            builder.Add<DailyRewardManager>(builder.Object("DailyRewardManager"));
            // A week of money, then a week of crystals.
            var table = Enumerable.Range(0, DailyRewardManager.DaysInWeek).Select(day => Day(GoodsType.Money, (day + 1) * 100))
                .Concat(Enumerable.Range(0, DailyRewardManager.DaysInWeek).Select(day => Day(GoodsType.Crystalls, day + 1)))
                .ToArray();
            // The table has 2 × DaysInWeek entries. Day 1 pays 100 money, day 2 pays 200, and so
            // on; then the crystal week starts at 1 and grows by one a day.
            builder.Add<DailyRewardUIController>(builder.Object("DailyRewardUIController"),
                controller => SceneBuilder.Set(controller, "rewardTable", table));

            // The third argument of Prefab is true here. Label and Ui put the tile's children
            // under its transform.
            var tile = builder.Add<DayRewardUIItem>(builder.Prefab("DayTile", true));
            tile.CurrentLayoutElement = builder.Add<LayoutElement>(tile.gameObject);
            tile.Border = builder.Add<Image>(tile.gameObject);
            tile.Gradients = new List<Image> { builder.Ui<Image>(tile.transform, "Gradient") };
            tile.Title = DailyTasksStart.Label(builder, tile.transform, "Title", "DAY");
            tile.CurrentDayText = DailyTasksStart.Label(builder, tile.transform, "Day");
            tile.AcceptedMark = builder.Ui<Image>(tile.transform, "Claimed");
            tile.RewardListPlace = (RectTransform)builder.Object("Rewards", tile.transform, true, true).transform;
            // Contour and title of a state share one PaletteColor instance, so changing that asset
            // changes both.
            tile.AcceptedContourColor = tile.AcceptedTitleColor = Palette(Color.green);
            tile.NotAcceptedContourColor = tile.NotAcceptedTitleColor = Palette(Color.white);
            tile.SelectedContourColor = tile.SelectedTitleColor = Palette(Color.yellow);
            tile.RewardWidth = 100f;
            tile.Spacing = 10f;

            // The view starts inactive; its tiles go under the "Days" child.
            var view = builder.Add<DailyRewardView>(builder.Object("DailyRewardView", null, false, true));
            SceneBuilder.Set(view, "tilesPlace", builder.Object("Days", view.transform, true, true).transform);
            SceneBuilder.Set(view, "tilePrefab", tile);
            SceneBuilder.Set(view, "rewardPrefab", DailyTasksStart.RewardItemPrefab(builder));
        }

        private static DailyRewardDay Day(GoodsType type, int count)
        {
            // Each day holds exactly one reward item.
            return new DailyRewardDay { Rewards = new[] { new DailyRewardItem { Type = type, Count = count } } };
        }

        internal static PaletteColor Palette(Color color)
        {
            // Builds a PaletteColor asset in memory, with its "color" field set through
            // SceneBuilder.Set, since no asset file exists.
            return SceneBuilder.Set(ScriptableObject.CreateInstance<PaletteColor>(), "color", color);
        }
    }
}
