/*
 * Play-mode test that steps the daily reward controller through two weeks of claims against a
 * mocked clock and asserts what reaches GiveUniversalReward. Day 0 pays Money with count 0, and a
 * second claim on the same day pays nothing. The rest of the first week pays Money with the day
 * index, and the second week pays Crystalls with the day-within-week index. Each claim is a full
 * OnOpen, GetRewardButtonPressed, OnClose cycle.
 */
using NSubstitute;
using System;
using System.Collections;
using UnityEngine.TestTools;
using Brarorix.Concept.Global.Preference;
using Brarorix.Concept.Global.Goods;
using Brarorix.Concept.Global.Goods.Test;
using Brarorix.Concept.Global.Weapons;
using Brarorix.Concept.Global.Items;
using Brarorix.Concept.Global.TimeManager;
using Brarorix.Concept.Common.TestHelpers;
using Brarorix.Injectro.Test.Integration;
using Brarorix.Concept.Global.KeysContainer;

namespace Brarorix.Concept.Menu.DailyReward.Test {

    public class DailyRewardUIControllerTest : BaseLoadSceneForTest {

        protected override string SceneName => "DailyRewardTestScene";


        [UnityTest]
        public IEnumerator Try_Get_Reward() {
            var timeManager = TestUtils.Mock<ITimeManager>();
            timeManager.GetCurrentDateTime().Returns(DateTime.Now);
            var preferenceManager = TestUtils.Mock<IPreferenceManager>();
            var goodsManager = TestUtils.Mock<IGoodsManagerForMock>();
            var weaponManager = TestUtils.Mock<IWeaponManager>();
            weaponManager.GetWeaponWithMaxUpgrades(Arg.Any<int>()).Returns(new WeaponConfig());
            var itemManager = TestUtils.Mock<IItemManager>();
            itemManager.GetItemConfig(Arg.Any<GoodsType>()).Returns(new ItemConfig());
            // Stored dates load as DateTime.MinValue, so the first check sees a long gap since any
            // claim. The day index starts at 0 and the week index at -1.
            preferenceManager.LoadValue<DateTime>(Arg.Any<string>(), Arg.Any<DateTime>()).Returns(info => DateTime.MinValue);
            preferenceManager.LoadValue<int>(DailyRewardKeys.CurrentDayIndexKey, Arg.Any<int>()).Returns(0);
            preferenceManager.LoadValue<int>(DailyRewardKeys.CurrentWeekIndexKey, Arg.Any<int>()).Returns(-1);

            yield return LoadScene();
            var controller = context.GetBean<IDailyRewardUIController>();

            controller.OnOpen();
            controller.GetRewardButtonPressed();
            controller.OnClose();
            // The first claim is day 0 of the first week, so Money is paid with count 0, exactly
            // once.
            goodsManager.Received(1).GiveUniversalReward(GoodsType.Money, 0);
            goodsManager.ClearReceivedCalls();
            controller.OnOpen();
            controller.GetRewardButtonPressed();
            controller.OnClose();
            // Claiming again at the same clock time must pay nothing of any type or count.
            goodsManager.DidNotReceive().GiveUniversalReward(Arg.Any<GoodsType>(), Arg.Any<int>());

            for (int i = 1; i < DailyRewardManager.DaysInWeek; i++) {
                goodsManager.ClearReceivedCalls();
                // DateTime.Now.AddDays(i) is evaluated once when stubbed, so the clock stays fixed
                // at day i for this cycle.
                timeManager.GetCurrentDateTime().Returns(DateTime.Now.AddDays(i));
                controller.OnOpen();
                controller.GetRewardButtonPressed();
                controller.OnClose();
                goodsManager.Received(1).GiveUniversalReward(GoodsType.Money, i);
            }

            for (int i = 0; i < DailyRewardManager.DaysInWeek; i++) {
                goodsManager.ClearReceivedCalls();
                // Adding DaysInWeek moves into the second week, where day i is expected to pay
                // Crystalls with count i.
                timeManager.GetCurrentDateTime().Returns(DateTime.Now.AddDays(DailyRewardManager.DaysInWeek + i));
                controller.OnOpen();
                controller.GetRewardButtonPressed();
                controller.OnClose();
                goodsManager.Received(1).GiveUniversalReward(GoodsType.Crystalls, i);
            }
        }
    }
}
