/*
 * Checks the energy manager's spending, saving, display and regeneration. Spending raises a change
 * event, stores the new count under the energy preference key, and switches off display fields one
 * per unit. It also counts toward the spend-energy daily task. Regeneration is driven by a
 * substituted clock that the test moves by whole minutes, letting engine time run so the manager
 * sees the change.
 */
using System;
using System.Linq;
using Brarorix.Concept.Global.DailyTasks;
using Brarorix.Concept.Global.KeysContainer;
using Brarorix.Concept.Global.Preference;
using Brarorix.Concept.Global.Start;
using Brarorix.Concept.Global.TimeManager;
using Brarorix.Concept.Menu.Energy;
using Brarorix.Injectro.Core;
using NSubstitute;
using NUnit.Framework;
using UnityEngine;

namespace Brarorix.Tests.Energy
{
    public class EnergyTest : GameTest
    {
        private EnergyManager manager;
        private IPreferenceManager preferences;

        [SetUp]
        public void FindEnergy()
        {
            manager = Find<EnergyManager>();
            preferences = SceneContext.Instance.GetBean<IPreferenceManager>();
        }

        /// <summary>
        /// The display has one field per energy unit, and only the active ones stand for energy
        /// held.
        /// </summary>
        private int ActiveFields() => Find<EnergyDisplay>().EnergyFields.Count(field => field.gameObject.activeSelf);

        [Test]
        public void SpendingEnergyIsSavedShownAndCountedForTheDailyTask()
        {
            // A fresh game starts full, with 10 of 10.
            Assert.That(ActiveFields(), Is.EqualTo(10));
            EnergyChangeEvent raised = null;
            manager.AddListener(new EnergyChangeEvent(), e => raised = e);

            manager.ChangeEnergy(-3);

            Assert.That(manager.GetEnergyCount(), Is.EqualTo(7));
            Assert.That(raised.EnergyCount, Is.EqualTo(7));
            Assert.That(preferences.LoadValue(EnergyKeys.EnergyCountKey, 0), Is.EqualTo(7));
            Assert.That(ActiveFields(), Is.EqualTo(7));
            var task = Find<DailyTasksManager>().GetCurrentTasks().First(t => t.TaskType == DailyTaskType.SpendEnergy);
            Assert.That(task.CurrentCount, Is.EqualTo(3));
        }

        [Test]
        public void EnergyComesBackEveryFiveMinutesUpToTheMaximum()
        {
            var now = DateTime.Now;
            var clock = Substitute.For<ITimeManager>();
            clock.GetCurrentDateTime().Returns(_ => now);
            // The lambda-backed substitute lets each reassignment of now move the manager's clock.
            SceneBuilder.Set(manager, "timeManager", clock);
            manager.ChangeEnergy(-3);

            // 7 units plus 12 minutes: two full five-minute steps give 9.
            now = now.AddMinutes(12);
            EngineHost.RunSeconds(31);
            Assert.That(manager.GetEnergyCount(), Is.EqualTo(9));
            // The two minutes left over were dropped: three more give nothing yet.
            now = now.AddMinutes(3);
            EngineHost.RunSeconds(31);
            Assert.That(manager.GetEnergyCount(), Is.EqualTo(9));
            // 3 + 2 minutes since the last step is one full step, so 9 becomes the maximum of 10.
            now = now.AddMinutes(2);
            EngineHost.RunSeconds(31);
            Assert.That(manager.GetEnergyCount(), Is.EqualTo(10));

            // Gaining energy past the maximum is clamped, so +5 at 10 stays 10.
            manager.ChangeEnergy(5);
            Assert.That(manager.GetEnergyCount(), Is.EqualTo(10));
        }
    }
}
