/*
 * Runs the daily reward screen through more than a week of claims, with a substituted clock that
 * the test moves forward one day at a time. It checks that the week's view shows seven days and
 * that only one claim pays per day. It also checks that the first week pays money, rising from 100
 * to 200 on the second day. An eighth daily claim pays one crystal and moves the manager's indices
 * to week 1, day 1.
 */
using System;
using System.Linq;
using Brarorix.Concept.Global.Goods;
using Brarorix.Concept.Global.Start;
using Brarorix.Concept.Global.TimeManager;
using Brarorix.Concept.Menu.DailyReward;
using Brarorix.Concept.Menu.Reward;
using Brarorix.Injectro.Core;
using NSubstitute;
using NUnit.Framework;
using UnityEngine.UI;

namespace Brarorix.Tests.DailyReward
{
    public class DailyRewardTest : GameTest
    {
        [Test]
        public void OneRewardADayFollowingTheWeeksTables()
        {
            var now = DateTime.Now;
            var clock = Substitute.For<ITimeManager>();
            // Returns takes a lambda, so each call reads the current value of now; reassigning now
            // later moves the clock without stubbing it again.
            clock.GetCurrentDateTime().Returns(_ => now);
            var manager = Find<DailyRewardManager>();
            // Replaces the manager's timeManager field, so only the substitute decides which day
            // it is.
            SceneBuilder.Set(manager, "timeManager", clock);
            var controller = Find<DailyRewardUIController>();
            var goods = SceneContext.Instance.GetBean<IGoodsManager>();
            var view = Find<DailyRewardView>();
            view.Open();
            Assert.That(view.GetComponentsInChildren<DayRewardUIItem>().Length, Is.EqualTo(7));

            var money = goods.Money;
            controller.GetRewardButtonPressed();
            Assert.That(goods.Money, Is.EqualTo(money + 100));
            Assert.That(Find<RewardView>().GetComponentsInChildren<Text>().Single().text, Is.EqualTo("100"));
            // A second press on the same day must pay nothing: money stays at the first claim's
            // +100.
            controller.GetRewardButtonPressed();
            Assert.That(goods.Money, Is.EqualTo(money + 100));
            Assert.That(manager.RewardAvailable(), Is.False);

            now = now.AddDays(1);
            Assert.That(manager.RewardAvailable(), Is.True);
            // The second day's claim pays 200, bringing the total to money + 300.
            controller.GetRewardButtonPressed();
            Assert.That(goods.Money, Is.EqualTo(money + 300));

            // Claims days 2 to 6, which completes the first week's seven claims.
            for (var day = 2; day < 7; day++)
            {
                now = now.AddDays(1);
                controller.GetRewardButtonPressed();
            }
            var crystals = goods.Crystalls;
            now = now.AddDays(1);
            // The eighth daily claim is taken from the second week's table and pays one crystal
            // instead of money.
            controller.GetRewardButtonPressed();
            Assert.That(goods.Crystalls, Is.EqualTo(crystals + 1));
            Assert.That(manager.GetCurrentWeekIndex() == 1 && manager.GetCurrentDayIndex() == 1, Is.True);
        }
    }
}
