/*
 * Integration tests that load a test scene with substituted preference, tournament and info stash
 * managers, then check how the missions manager stores passed rounds and unlocks lines. Each test
 * sets the return values of its substitutes before LoadScene, then reads beans from the loaded
 * context and checks received calls or line counts. The expected counts come from the lines
 * configured in the test scene.
 */
using System.Collections;
using System.Collections.Generic;
using Brarorix.Concept.Common.TestHelpers;
using Brarorix.Concept.Global.InfoStash;
using Brarorix.Concept.Global.KeysContainer;
using Brarorix.Concept.Global.Preference;
using Brarorix.Concept.Menu.Result;
using Brarorix.Concept.Menu.Tournament;
using Brarorix.Injectro.Core;
using NSubstitute;
using NUnit.Framework;
using TestUtils = Brarorix.Concept.Common.TestHelpers.TestUtils;
using Brarorix.Injectro.Test.Integration;
using UnityEngine;
using UnityEngine.TestTools;

namespace Brarorix.Concept.Menu.Missions.Test
{
    public class MissionManagerTest : BaseLoadSceneForTest
    {
        protected override string SceneName => "MissionManagerTestScene";

        [UnityTest]
        public IEnumerator Load_And_Save_Passed_Rounds()
        {
            // Passed rounds load as an empty list and the stash reports a won round 1, so loading
            // the scene should read and save the passed rounds and show the win result.
            var preferenceManager = TestUtils.Mock<IPreferenceManager>();
            preferenceManager.LoadValue(Arg.Any<string>(), Arg.Any<List<int>>())
                .Returns(new List<int>());

            var tournamentManager = TestUtils.Mock<ITournamentManager>();
            
            var infoStashManager = TestUtils.Mock<IInfoStashManager>();
            infoStashManager.GetRoundID().Returns(1);
            infoStashManager.GetRoundStatus().Returns(RoundStatus.Win);
            infoStashManager.GetRewardForRound().Returns(new MissionReward(1, 1, 1, 1, 1, 1, 1, 1));

            yield return LoadScene();

            var winView = context.GetBean<IWinView>();

            preferenceManager.Received().LoadValue(MissionsKeys.PassedRoundsKey, Arg.Any<List<int>>());
            preferenceManager.Received().SaveValue(MissionsKeys.PassedRoundsKey, Arg.Any<List<int>>());
            winView.Received().ShowResult(Arg.Any<MissionReward>());
            
            infoStashManager.GetRoundID().Returns(10);
            infoStashManager.GetLineID().Returns(4);
            infoStashManager.GetRoundStatus().Returns(RoundStatus.Win);
            infoStashManager.GetRewardForRound().Returns(new MissionReward(10, 10, 10, 10, 10, 10, 10, 10));
            yield return LoadScene();
            
            tournamentManager.Received().TournamentMissionCompleted(Arg.Any<MissionReward>(), 0);

        }
        
        [UnityTest]
        public IEnumerator Line_Unlock_Condition()
        {
            // Any saved list returns only round 0, and the scene configuration should then unlock
            // exactly 2 lines.
            var preferenceManager = TestUtils.Mock<IPreferenceManager>();
            preferenceManager.LoadValue(Arg.Any<string>(), Arg.Any<List<int>>())
                .Returns(new List<int> { 0 });
            
            yield return LoadScene();
            
            var missionsManager = context.GetBean<IMissionsManager>();
            var availableMissionsLines = missionsManager.GetAvailableMissionsLines();

            Assert.That(availableMissionsLines.Count, Is.EqualTo(2));
        }

        [UnityTest]
        public IEnumerator Support_Line_Unlock_Condition()
        {
            var preferenceManager = TestUtils.Mock<IPreferenceManager>();
            // Only the passed-rounds key is stubbed here. The two loads differ only by round 5, so
            // the count rising from 2 to 3 shows one more line unlocking once that round is
            // passed.
            preferenceManager.LoadValue(MissionsKeys.PassedRoundsKey, Arg.Any<List<int>>())
                .Returns(new List<int> { 1,2,3,4 });

            yield return LoadScene();
            
            var missionsManager = context.GetBean<IMissionsManager>();
            var availableMissionsLines = missionsManager.GetAvailableMissionsLines();
            Assert.That(availableMissionsLines.Count, Is.EqualTo(2));
            
            preferenceManager.LoadValue(MissionsKeys.PassedRoundsKey, Arg.Any<List<int>>())
                .Returns(new List<int> { 1,2,3,4,5 });

            yield return LoadScene();
            
            missionsManager = context.GetBean<IMissionsManager>();
            availableMissionsLines = missionsManager.GetAvailableMissionsLines();
            
            Assert.That(availableMissionsLines.Count, Is.EqualTo(3));
        }
    }
}
