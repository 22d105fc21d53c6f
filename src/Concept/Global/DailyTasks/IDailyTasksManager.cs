/*
 * Declares the daily tasks bean. It exposes the current tasks and reward taking, reports progress
 * through VideoWatched, EnergySpend, EnemyKilled and MakeHeadshot, and raises DailyTaskBaseEvent
 * listeners.
 */
using Brarorix.Concept.Common;
using Brarorix.Injectro.Core;

namespace Brarorix.Concept.Global.DailyTasks
{
    /// <summary>
    /// Values are spaced by 100 starting at 0.
    /// </summary>
    public enum DailyTaskType
    {
        WatchVideo = 0,
        SpendEnergy = 100,
        KillMobs = 200,
        MakeHeadshots = 300
    }

    public interface IDailyTasksManager : IBean, IEventController<DailyTaskBaseEvent>
    {
        DailyTask[] GetCurrentTasks();
        void TakeTaskReward(DailyTask task);
        bool IsHaveUntakenReward();
        void VideoWatched();
        void EnergySpend(int count);
        void EnemyKilled();
        void MakeHeadshot();
    }
}
