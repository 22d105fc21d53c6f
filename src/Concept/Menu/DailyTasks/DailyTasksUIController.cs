/*
 * Controls the daily tasks pop-up. On open it asks the manager for the current tasks, hands them
 * to the view and caches whether an ad reward is ready. Task change events either repaint one row
 * or redraw the whole list, but only while the pop-up is open. A slow update, driven from
 * FixedUpdate, redraws the list whenever ad readiness flips. A click on a row either takes a
 * completed task's reward or starts the task's menu action.
 */
using System;
using Brarorix.Injectro.Core;
using Brarorix.Concept.Common;
using Brarorix.Concept.Common.BaseUIClasses;
using Brarorix.Concept.Global;
using Brarorix.Concept.Global.Ads;
using Brarorix.Concept.Global.DailyTasks;
using Brarorix.Concept.Menu.Reward;
using Brarorix.Concept.Menu.Missions;

namespace Brarorix.Concept.Menu.DailyTasks {

    [Singleton]
    public class DailyTasksUIController : BaseUIController, IDailyTasksUIController, IPostResolved {

        private const float drawActualTasksProcUpdateTime = 1f;

        [Inject] private IDailyTasksView view;
        [Inject] private IDailyTasksManager dailyTasksManager;
        [Inject] private IRewardView rewardView;
        [Inject] private IMissionsUIController missionsUIController;
        [Inject] private IAdsManager adsManager;
        private SlowUpdateProc drawActualTasksProc;
        private bool adsCheckResult;


        public void PostResolved() {
            // Two listeners are registered on the same event type, so each change both repaints
            // the changed row and then rebuilds the whole list.
            dailyTasksManager.AddListener(new DailyTaskChangedEvent(), (changeEvent) => {
                OnDailyTaskChanged((DailyTaskChangedEvent)changeEvent);
            }, EventContextType.Scene);
            dailyTasksManager.AddListener(new DailyTaskChangedEvent(), (changeEvent) => {
                OnActualTasksChanges();
            }, EventContextType.Scene);

            // The readiness check runs through SlowUpdateProc with a period of
            // drawActualTasksProcUpdateTime (1), not on every fixed step. It is created here, so
            // FixedUpdate depends on PostResolved having run first.
            drawActualTasksProc = new SlowUpdateProc(CheckADSSlowUpdate, drawActualTasksProcUpdateTime);
        }

        public override void OnOpen() {
            base.OnOpen();
            DrawActualTasks();
            // Readiness is cached after drawing, so CheckADSSlowUpdate compares against the state
            // the rows were drawn with.
            adsCheckResult = adsManager.IsRewardReady();
        }

        /// <summary>
        /// Only WatchVideo tasks can be run from the menu, and only while an ad reward is ready;
        /// every other type returns false.
        /// </summary>
        public bool IsTaskCanRunInMenu(DailyTaskType taskType) {
            switch (taskType) {
                case DailyTaskType.WatchVideo:
                return adsManager.IsRewardReady();
            }
            return false;
        }

        public void TaskActionClicked(DailyTask task) {

            // A completed task opens the reward pop-up with its reward, then hands the task to the
            // manager to take the reward. The early return keeps the task's action from also
            // running.
            if (task.IsComplete) {
                rewardView.OpenWithSingleReward(task.RewardType, task.RewardCount);
                dailyTasksManager.TakeTaskReward(task);
                return;
            }
            switch (task.TaskType) {
                case DailyTaskType.WatchVideo:
                missionsUIController.FreeGemsForVideoClick();
                // The ad state may have changed after the video click, so the check runs now
                // instead of waiting for the next slow update.
                CheckADSSlowUpdate();
                break;
                default:
                // Any type other than WatchVideo throws. This matches IsTaskCanRunInMenu, which
                // only enables WatchVideo.
                throw new Exception($"Not supported daily task type '{task.TaskType}' for menu action.");
            }
        }

        private void FixedUpdate() {
            drawActualTasksProc.ProceedOnFixedUpdate();
        }

        private void DrawActualTasks() {
            var actualTasks = dailyTasksManager.GetCurrentTasks();
            view.DrawTasks(actualTasks);
        }

        private void OnDailyTaskChanged(DailyTaskChangedEvent changeEvent) {
            if (IsOpened) {
                view.RepaintTaskItemProgress(changeEvent.ChangedTask);
            }
        }

        /// <summary>
        /// The full rebuild deinitializes the view's rows first, which lets the view's task-to-row
        /// map be filled again without duplicate keys.
        /// </summary>
        private void OnActualTasksChanges() {
            if (IsOpened) {
                view.DeInitTasks();
                DrawActualTasks();
            }
        }

        private void CheckADSSlowUpdate() {
            if (!IsOpened)
                return;
            var actualADSResult = adsManager.IsRewardReady();
            // The list is rebuilt only when readiness flips. For example, a change from false to
            // true lets WatchVideo rows show their action button.
            if (adsCheckResult == actualADSResult)
                return;
            OnActualTasksChanges();
            // The new result is stored only after the redraw, so the next check compares against
            // what is now shown.
            adsCheckResult = actualADSResult;
        }
    }
}
