/*
 * Exercises daily tasks end to end, with the task list view open before each test. Tasks are found
 * by type in the manager's current list, and their rows are found in the view by their formatted
 * description. The first test drives a spend-energy task to completion and checks progress, events
 * and a single payout. The second shows that a watch-video task's button waits for the rewarded ad
 * and then hands over to the missions controller. The third shows that progress survives a restart
 * within the day and resets on a new day.
 */
using System;
using System.Linq;
using Brarorix.Concept.Global.DailyTasks;
using Brarorix.Concept.Global.Goods;
using Brarorix.Concept.Global.Preference;
using Brarorix.Concept.Global.Start;
using Brarorix.Concept.Global.TimeManager;
using Brarorix.Concept.Menu.DailyTasks;
using Brarorix.Concept.Menu.Missions;
using Brarorix.Concept.Menu.Reward;
using Brarorix.Injectro.Core;
using NSubstitute;
using NUnit.Framework;
using UnityEngine;
using UnityEngine.UI;

namespace Brarorix.Tests.DailyTasks
{
    public class DailyTasksTest : GameTest
    {
        private DailyTasksManager manager;
        private DailyTasksView view;

        /// <summary>
        /// Opening the view here draws the rows that Row and Text search.
        /// </summary>
        [SetUp]
        public void OpenTasks()
        {
            manager = Find<DailyTasksManager>();
            view = Find<DailyTasksView>();
            view.Open();
        }

        /// <summary>
        /// First throws when no current task has that type, so a test fails at once if the day's
        /// list lacks it.
        /// </summary>
        private DailyTask Task(DailyTaskType type) => manager.GetCurrentTasks().First(task => task.TaskType == type);

        /// <summary>
        /// Picks a child Text by its object name, such as "Description" or "Percents", and throws
        /// if the row has none.
        /// </summary>
        private static string Text(Component row, string name) => row.GetComponentsInChildren<Text>().First(text => text.name == name).text;

        /// <summary>
        /// A row is matched by its Description text, which is DescriptionKey formatted with
        /// CountTarget, the same string the view draws.
        /// </summary>
        private DailyTaskItem Row(DailyTask task) => view.GetComponentsInChildren<DailyTaskItem>()
            .First(row => Text(row, "Description") == string.Format(task.DescriptionKey, task.CountTarget));

        [Test]
        public void TaskCompletedByItsEventIsClaimedOnceFromTheView()
        {
            var goods = SceneContext.Instance.GetBean<IGoodsManager>();
            var task = Task(DailyTaskType.SpendEnergy);
            var changed = 0;
            // Counts change events, so the test can check that each EnergySpend call raises
            // exactly one.
            manager.AddListener(new DailyTaskChangedEvent(), e => changed++);

            manager.EnergySpend(2);
            // Two units shown as 40% means the target here is five.
            Assert.That(Text(Row(task), "Percents"), Is.EqualTo("40%"));
            // Nine more would overshoot the target; the check below shows that CurrentCount stops
            // at CountTarget.
            manager.EnergySpend(9);
            Assert.That(task.IsComplete && task.CurrentCount == task.CountTarget && changed == 2, Is.True);
            Assert.That(Text(Row(task), "Percents"), Is.EqualTo("100%"));
            Assert.That(manager.IsHaveUntakenReward(), Is.True);

            var money = goods.Money;
            // Both the view's action and the manager's direct call run here, yet money rises by
            // RewardCount only once, so a taken reward is not paid twice.
            view.TaskActionClicked(task);
            manager.TakeTaskReward(task);
            Assert.That(goods.Money, Is.EqualTo(money + task.RewardCount));
            Assert.That(task.IsRewardTaken && !manager.IsHaveUntakenReward(), Is.True);
            Assert.That(Find<RewardView>().gameObject.activeSelf, Is.True);
        }

        [Test]
        public void WatchVideoTaskRunsARewardedAdFromTheMenu()
        {
            var missions = Substitute.For<IMissionsUIController>();
            // The controller's missionsUIController field is replaced, so the rewarded-ad click
            // can be checked without playing an ad.
            SceneBuilder.Set(Find<DailyTasksUIController>(), "missionsUIController", missions);
            var task = Task(DailyTaskType.WatchVideo);
            Assert.That(Row(task).GetComponentInChildren<Button>(true).gameObject.activeSelf, Is.False);
            // The rewarded ad's first cooldown; the open list redraws when the ad gets ready.
            EngineHost.RunSeconds(121);
            Assert.That(Row(task).GetComponentInChildren<Button>(true).gameObject.activeSelf, Is.True);

            view.TaskActionClicked(task);
            // NUnit's Assert.Throws wants exactly Exception, so a kill-mobs task has no view
            // action and raises the plain base type.
            missions.Received(1).FreeGemsForVideoClick();
            Assert.Throws<Exception>(() => view.TaskActionClicked(Task(DailyTaskType.KillMobs)));
        }

        [Test]
        public void TasksAreKeptForTheDayAndRenewedOnTheNext()
        {
            manager.EnemyKilled();
            // Progress is written out before Restart, because the restarted game reads only what
            // was saved.
            SceneContext.Instance.GetBean<IPreferenceManager>().EmergencySave();
            Restart();
            // Restart replaces the scene objects, so the references found in SetUp are stale and
            // are looked up again.
            manager = Find<DailyTasksManager>();
            (view = Find<DailyTasksView>()).Open();
            Assert.That(Task(DailyTaskType.KillMobs).CurrentCount, Is.EqualTo(1));

            var clock = Substitute.For<ITimeManager>();
            // A fixed time one day ahead; unlike the daily reward test, this clock does not need
            // to move again.
            clock.GetCurrentDateTime().Returns(DateTime.Now.AddDays(1));
            SceneBuilder.Set(manager, "timeManager", clock);
            // The first progress event past midnight, with the list open, redraws it with the new day's tasks.
            manager.EnergySpend(2);
            // The energy spent just now is the only progress in the new day's list, and it lands
            // on its second task.
            Assert.That(manager.GetCurrentTasks().Select(task => task.CurrentCount), Is.EqualTo(new[] { 0, 2, 0, 0 }));
            Assert.That(Text(Row(Task(DailyTaskType.KillMobs)), "Percents"), Is.EqualTo("0%"));
            Assert.That(manager.GetCurrentTasks().Length, Is.EqualTo(4));
        }
    }
}
