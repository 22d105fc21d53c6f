/*
 * Builds the daily tasks. At Init it puts a fixed four-task table on a global DailyTasksManager.
 * In the Menu scene it builds a task row prefab, a task list view that places rows under
 * "Content", the UI controller, and the reward popup view. Two helpers serve other builders too:
 * RewardItemPrefab is reused by the daily reward tiles, and Label, a Text on a new UI child, is
 * used across the start classes.
 */
using Brarorix.Concept.Global.DailyTasks;
using Brarorix.Concept.Global.Goods;
using Brarorix.Concept.Menu.DailyReward;
using Brarorix.Concept.Menu.DailyTasks;
using Brarorix.Concept.Menu.Reward;
using UnityEngine;
using UnityEngine.UI;

namespace Brarorix.Concept.Global.Start
{
    /// <summary>
    /// The objects and data of the daily tasks and the reward popup.
    /// </summary>
    public static class DailyTasksStart
    {
        public static void BuildInit(SceneBuilder builder)
        {
            // Each row reads: type, description key with a {0} slot, count target, reward goods,
            // reward count. For example, KillMobs needs 50 kills and pays 300 money.
            builder.Add<DailyTasksManager>(builder.Global("DailyTasksManager"), manager => SceneBuilder.Set(manager, "tasksTable", new[]
            {
                Task(DailyTaskType.WatchVideo, "WATCH {0} VIDEOS", 1, GoodsType.Crystalls, 5),
                Task(DailyTaskType.SpendEnergy, "SPEND {0} ENERGY", 5, GoodsType.Money, 200),
                Task(DailyTaskType.KillMobs, "KILL {0} ENEMIES", 50, GoodsType.Money, 300),
                Task(DailyTaskType.MakeHeadshots, "MAKE {0} HEADSHOTS", 10, GoodsType.Grenades, 2),
            }));
        }

        public static void BuildMenu(SceneBuilder builder)
        {
            // The row's private fields are set by name through SceneBuilder.Set, so each string
            // must match a field of DailyTaskItem.
            var row = builder.Add<DailyTaskItem>(builder.Prefab("DailyTaskRow", true));
            // Both the GO and CLAIM labels sit under the one action button.
            var button = builder.Ui<Button>(row.transform, "Action");
            SceneBuilder.Set(row, "descriptionText", Label(builder, row.transform, "Description"));
            SceneBuilder.Set(row, "rewardImage", builder.Ui<Image>(row.transform, "RewardIcon"));
            SceneBuilder.Set(row, "rewardCountText", Label(builder, row.transform, "RewardCount"));
            SceneBuilder.Set(row, "percentsText", Label(builder, row.transform, "Percents"));
            SceneBuilder.Set(row, "actionButton", button);
            SceneBuilder.Set(row, "goButtonText", Label(builder, button.transform, "Go", "GO"));
            SceneBuilder.Set(row, "rewardButtonText", Label(builder, button.transform, "Claim", "CLAIM"));
            SceneBuilder.Set(row, "rewardTakenImage", builder.Ui<Image>(row.transform, "RewardTaken"));
            // The percent label is white while the task runs and green at its maximum.
            SceneBuilder.Set(row, "percentDefaultColor", Color.white);
            SceneBuilder.Set(row, "percentMaxColor", Color.green);
            // The list view starts inactive; the row prefab above is its template.
            var view = builder.Add<DailyTasksView>(builder.Object("DailyTasksView", null, false, true));
            SceneBuilder.Set(view, "contentPlace", builder.Object("Content", view.transform, true, true).transform);
            SceneBuilder.Set(view, "dailyTaskItemPrefab", row);
            builder.Add<DailyTasksUIController>(builder.Object("DailyTasksUIController"));

            // The reward popup gets its own RewardItem prefab, separate from the daily reward's.
            var rewardView = builder.Add<RewardView>(builder.Object("RewardView", null, false, true));
            SceneBuilder.Set(rewardView, "rewardsPlace", builder.Object("Rewards", rewardView.transform, true, true).transform);
            SceneBuilder.Set(rewardView, "rewardItemPrefab", RewardItemPrefab(builder));
        }

        /// <summary>
        /// A reward's icon and count, as the reward popup and the daily reward's tiles list them.
        /// </summary>
        internal static RewardUIInfo RewardItemPrefab(SceneBuilder builder)
        {
            var item = builder.Add<RewardUIInfo>(builder.Prefab("RewardItem", true));
            item.ItemImage = builder.Add<Image>(item.gameObject);
            item.ItemCount = Label(builder, item.transform, "Count");
            return item;
        }

        internal static Text Label(SceneBuilder builder, Transform parent, string name, string text = "")
        {
            // The text defaults to empty, so labels made without a text start blank and are filled
            // at runtime.
            return builder.Add<Text>(builder.Object(name, parent, true, true), label => label.text = text);
        }

        private static DailyTask Task(DailyTaskType type, string descriptionKey, int target, GoodsType rewardType, int rewardCount)
        {
            // Keeps the table above in one line per task; the argument order matches the columns
            // there.
            return new DailyTask
            {
                TaskType = type, DescriptionKey = descriptionKey, CountTarget = target, RewardType = rewardType, RewardCount = rewardCount,
            };
        }
    }
}
