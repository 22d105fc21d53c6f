/*
 * Pop-up view that lists daily tasks as pooled DailyTaskItem rows under contentPlace. DrawTasks
 * takes a row from the pool for each task and fills it with translated text, the reward icon and
 * the reward count. Each row is kept in a task-to-row map so that progress repaints can find it.
 * DeInitTasks, also run on Close, unbinds every row, returns it to the pool and empties the map.
 * Row clicks are passed to the injected controller.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Brarorix.Injectro.Core;
using Brarorix.Concept.Common;
using Brarorix.Concept.Common.BaseUIClasses;
using Brarorix.Concept.Common.Pool;
using Brarorix.Concept.Global.Localization;
using Brarorix.Concept.Global.Items;
using Brarorix.Concept.Global.Goods;
using Brarorix.Concept.Global.DailyTasks;

namespace Brarorix.Concept.Menu.DailyTasks {

    public class DailyTasksView : BaseView, IDailyTasksView, IBean {

        [SerializeField] private RectTransform contentPlace = null;
        [SerializeField] private DailyTaskItem dailyTaskItemPrefab = null;
        [Inject] private IDailyTasksUIController controller;
        [Inject] private IPoolManager poolManager;
        [Inject] private ILocalizationManager localizationManager;
        [Inject] private IItemManager itemManager;
        /// <summary>
        /// The map has one entry per drawn task. Because Add throws on a repeated key, DeInitTasks
        /// must run before the same tasks are drawn again.
        /// </summary>
        private readonly Dictionary<DailyTask, DailyTaskItem> taskToItem = new Dictionary<DailyTask, DailyTaskItem>();


        public override void Close() {
            base.Close();
            // Closing returns every row to the pool, so the next open draws into an empty map.
            DeInitTasks();
        }

        public override IUIController GetCurrentController() {
            return controller;
        }

        public override ViewType GetViewType() {
            return ViewType.PopUp;
        }

        public void DrawTasks(DailyTask[] tasks) {
            for (int i = 0; i < tasks.Length; i++) {
                var task = tasks[i];
                var taskItem = poolManager.GetFromPool(dailyTaskItemPrefab);
                taskItem.transform.SetParent(contentPlace);
                // Scale and position are reset after re-parenting, because pooled rows keep their
                // world transform through SetParent.
                taskItem.transform.localScale = Vector3.one;
                taskItem.transform.localPosition = Vector3.zero;
                var rawDescription = localizationManager.Translate(task.DescriptionKey);
                // The translated text is a format string whose {0} receives the task's target
                // count.
                var description = string.Format(rawDescription, task.CountTarget);
                var rewardIcon = itemManager.GetItemConfig(task.RewardType).Icon;
                // For example, a reward of 3 of a non-currency item reads "x3", while 50 Money
                // reads "50".
                var rewardText = GetRewardPrefix(task.RewardType) + task.RewardCount;
                taskItem.InitItem(this, task, description, rewardIcon, rewardText);
                taskToItem.Add(task, taskItem);
                RepaintTaskItemProgress(task);
            }
        }

        public void DeInitTasks() {
            foreach (var taskPair in taskToItem) {
                taskPair.Value.DeInit();
                poolManager.ReturnToPool(taskPair.Value);
            }
            taskToItem.Clear();
        }

        public void RepaintTaskItemProgress(DailyTask task) {
            // The indexer throws when the task has no drawn row, so this is only valid for tasks
            // passed to DrawTasks since the last DeInitTasks.
            var taskItem = taskToItem[task];
            bool percentsActive = !task.IsRewardTaken;
            // The button shows for a completed task or one runnable from the menu. Once the reward
            // is taken, both the button and the percent text hide.
            bool actionButtonActive = (task.IsComplete || controller.IsTaskCanRunInMenu(task.TaskType)) && !task.IsRewardTaken;
            bool isRewardTaken = task.IsRewardTaken;
            // Progress is shown as a rounded percent, so 0.456 becomes "46%". The max color
            // applies only when progress is exactly 1.
            taskItem.RepaintPercentsText(percentsActive, $"{Mathf.Round(task.CurrentProgress * 100f)}%", task.CurrentProgress == 1f);
            taskItem.RepaintActionButton(actionButtonActive, task.IsComplete);
            taskItem.SetRewardTakenStatus(isRewardTaken);
        }

        public void TaskActionClicked(DailyTask task) {
            controller.TaskActionClicked(task);
        }

        /// <summary>
        /// Money and Crystalls show a bare number. Every other reward type gets an "x" prefix.
        /// </summary>
        private string GetRewardPrefix(GoodsType rewardType) {
            switch (rewardType) {
                case GoodsType.Money:
                case GoodsType.Crystalls:
                return string.Empty;
                default:
                return "x";
            }
        }
    }
}
