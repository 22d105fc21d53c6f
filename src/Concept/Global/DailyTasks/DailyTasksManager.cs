/*
 * PostResolved creates the event controller and loads the saved day and tasks, then builds fresh
 * tasks if they are missing or belong to another day. GetCurrentTasks repeats that date check on
 * every read, so the tasks are replaced the first time they are asked for on a new day. Progress
 * calls go through Advance, which moves each matching open task toward its target. Every change
 * saves the whole current array and raises a DailyTaskChangedEvent. Listeners can be added only
 * after PostResolved, because the controller is made there.
 */
using System;
using System.Linq;
using Brarorix.Concept.Common;
using Brarorix.Concept.Global.Goods;
using Brarorix.Concept.Global.LoadScene;
using Brarorix.Concept.Global.Preference;
using Brarorix.Concept.Global.TimeManager;
using Brarorix.Injectro.Core;
using UnityEngine;

namespace Brarorix.Concept.Global.DailyTasks
{
    /// <summary>
    /// Gives a fresh copy of the task table each day and keeps the day's progress in preferences.
    /// </summary>
    [Singleton]
    [PostResolveDependency(typeof(IPreferenceManager))]
    public class DailyTasksManager : MonoBehaviour, IDailyTasksManager, IPostResolved
    {
        [SerializeField] private DailyTask[] tasksTable = null;
        [Inject] private IPreferenceManager preferenceManager;
        [Inject] private ITimeManager timeManager;
        [Inject] private IGoodsManager goodsManager;
        [Inject] private ILoadSceneManager loadSceneManager;
        private EventController<DailyTaskBaseEvent> eventController;
        private DailyTask[] currentTasks;
        /// <summary>
        /// Holds only the date part, as taken in RefreshOnNewDay.
        /// </summary>
        private DateTime currentDay;

        public void PostResolved()
        {
            eventController = new EventController<DailyTaskBaseEvent>(loadSceneManager, true);
            // DateTime.MinValue never equals today, so a first run builds the tasks.
            currentDay = preferenceManager.LoadValue(DailyTasksKeysContainer.LastRefreshTasksKey, DateTime.MinValue);
            currentTasks = preferenceManager.LoadValue<DailyTask[]>(DailyTasksKeysContainer.LastTasksKey, null);
            RefreshOnNewDay();
        }

        public DailyTask[] GetCurrentTasks()
        {
            RefreshOnNewDay();
            return currentTasks;
        }

        public void TakeTaskReward(DailyTask task)
        {
            // A task pays out once, and only when it is complete.
            if (!task.IsComplete || task.IsRewardTaken)
                return;
            task.IsRewardTaken = true;
            goodsManager.GiveUniversalReward(task.RewardType, task.RewardCount);
            Changed(task);
        }

        public bool IsHaveUntakenReward()
        {
            return GetCurrentTasks().Any(task => task.IsComplete && !task.IsRewardTaken);
        }

        public void VideoWatched()
        {
            Advance(DailyTaskType.WatchVideo, 1);
        }

        public void EnergySpend(int count)
        {
            Advance(DailyTaskType.SpendEnergy, count);
        }

        public void EnemyKilled()
        {
            Advance(DailyTaskType.KillMobs, 1);
        }

        public void MakeHeadshot()
        {
            Advance(DailyTaskType.MakeHeadshots, 1);
        }

        public void AddListener(DailyTaskBaseEvent baseEvent, Action<DailyTaskBaseEvent> action, EventContextType eventContextType = EventContextType.Scene)
        {
            eventController.AddListener(baseEvent, action, eventContextType);
        }

        public void RemoveListener(DailyTaskBaseEvent baseEvent, Action<DailyTaskBaseEvent> action, EventContextType eventContextType = EventContextType.Scene)
        {
            eventController.RemoveListener(baseEvent, action, eventContextType);
        }

        private void Advance(DailyTaskType taskType, int count)
        {
            var lastTasks = currentTasks;
            // On a new day an open list still shows the last day's tasks: a change of one of those
            // redraws it with the new ones before their own changes come.
            if (GetCurrentTasks() != lastTasks)
                Changed(lastTasks[0]);
            foreach (var task in GetCurrentTasks())
            {
                // Completed tasks are skipped, so they raise no further events.
                if (task.TaskType != taskType || task.IsComplete)
                    continue;
                // Progress is capped at the target: at 8 of 10, adding 5 gives 10.
                task.CurrentCount = Mathf.Min(task.CurrentCount + count, task.CountTarget);
                Changed(task);
            }
        }

        private void Changed(DailyTask task)
        {
            // Tasks are changed in place, so the whole current array is saved each time.
            preferenceManager.SaveValue(DailyTasksKeysContainer.LastTasksKey, currentTasks);
            eventController.RaiseEvent(new DailyTaskChangedEvent() { ChangedTask = task });
        }

        private void RefreshOnNewDay()
        {
            var today = timeManager.GetCurrentDateTime().Date;
            // Any change of date rebuilds the tasks, including a change to an earlier day.
            if (currentTasks != null && currentDay == today)
                return;
            currentDay = today;
            // Only the table's settings are copied, so progress and the reward flag are not
            // carried over, and the serialized table itself is never changed.
            currentTasks = tasksTable.Select(task => new DailyTask()
            {
                TaskType = task.TaskType,
                DescriptionKey = task.DescriptionKey,
                CountTarget = task.CountTarget,
                RewardType = task.RewardType,
                RewardCount = task.RewardCount,
            }).ToArray();
            preferenceManager.SaveValue(DailyTasksKeysContainer.LastRefreshTasksKey, currentDay);
            preferenceManager.SaveValue(DailyTasksKeysContainer.LastTasksKey, currentTasks);
        }
    }
}
