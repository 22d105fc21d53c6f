/*
 * Controller interface for daily tasks: whether a task type can run in the menu, and a task's
 * action click.
 */
using Brarorix.Concept.Common.BaseUIClasses;
using Brarorix.Concept.Global.DailyTasks;

namespace Brarorix.Concept.Menu.DailyTasks {

    public interface IDailyTasksUIController : IUIController {

        bool IsTaskCanRunInMenu(DailyTaskType taskType);
        void TaskActionClicked(DailyTask task);
    }
}
