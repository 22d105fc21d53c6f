/*
 * Play-mode test of the daily reward manager's availability check. The manager should report no
 * reward when the clock matches the stored date, and report one once the clock is 1.1 days later.
 * Both mocks are created before the scene loads, and the clock stub is swapped between the two
 * assertions.
 */
using NSubstitute;
using NUnit.Framework;
using System;
using System.Collections;
using UnityEngine.TestTools;
using Brarorix.Concept.Global.Preference;
using Brarorix.Concept.Global.TimeManager;
using Brarorix.Concept.Common.TestHelpers;
using Brarorix.Injectro.Test.Integration;

namespace Brarorix.Concept.Menu.DailyReward.Test {

    public class DailyRewardManagerTest : BaseLoadSceneForTest {

        protected override string SceneName => "DailyRewardTestScene";


        [UnityTest]
        public IEnumerator DailyRewardManager_Check_Available_Works() {
            var timeManager = TestUtils.Mock<ITimeManager>();
            var preferenceManager = TestUtils.Mock<IPreferenceManager>();
            // Every stored DateTime loads as the current moment, so the saved time and the mocked
            // clock start almost equal.
            preferenceManager.LoadValue<DateTime>(Arg.Any<string>(), Arg.Any<DateTime>()).Returns(info => DateTime.Now);

            yield return LoadScene();
            var manager = context.GetBean<IDailyRewardManager>();
            timeManager.GetCurrentDateTime().Returns(info => DateTime.Now);
            Assert.IsFalse(manager.RewardAvailable());
            // Returns replaces the earlier stub, so from here on the clock reads 1.1 days past the
            // saved time.
            timeManager.GetCurrentDateTime().Returns(info => DateTime.Now.AddDays(1.1));
            Assert.IsTrue(manager.RewardAvailable());
        }
    }
}
