/*
 * View interface for daily tasks: drawing the task list, repainting one task's progress, tearing
 * the list down, and a task's action click.
 */
using Brarorix.Concept.Common.BaseUIClasses;
using Brarorix.Concept.Global.DailyTasks;

namespace Brarorix.Concept.Menu.DailyTasks {

    public interface IDailyTasksView : IView {

        void DrawTasks(DailyTask[] tasks);
        void RepaintTaskItemProgress(DailyTask task);
        void DeInitTasks();
        void TaskActionClicked(DailyTask task);
    }
}
