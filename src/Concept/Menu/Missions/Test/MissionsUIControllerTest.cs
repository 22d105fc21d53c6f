/*
 * Integration tests for the missions UI controller. A substituted missions manager serves the
 * scene's test lines and reports every round as passed; the tests then drive the controller and
 * check which scenes the load scene manager is asked to load or check for readiness.
 */
using System.Collections;
using System.Collections.Generic;
using Brarorix.Concept.Common.TestHelpers;
using Brarorix.Concept.Global.LoadScene;
using NSubstitute;
using NUnit.Framework;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.TestTools;
using TestUtils = Brarorix.Concept.Common.TestHelpers.TestUtils;
using Brarorix.Injectro.Test.Integration;
using Object = UnityEngine.Object;

namespace Brarorix.Concept.Menu.Missions.Test
{
    public class MissionsUIControllerTest : BaseLoadSceneForTest
    {
        protected override string SceneName => "MissionsUIControllerTestScene";


        [UnityTest]
        public IEnumerator Switch_And_Start_Rounds()
        {
            MockManagers();
            yield return LoadScene();

            var testStuff = Object.FindObjectOfType<MissionsUIControllerTestStuff>();
            var controller = context.GetBean<IMissionsUIController>();
            var loadSceneManager = context.GetBean<ILoadSceneManager>();

            controller.OnOpen();
            // Starting the first round of the first line is expected to load scene "Test0".
            controller.StartCurrentRound();
            loadSceneManager.Received().LoadSceneAsync("Test0", Arg.Any<LoadSceneMode>(), Arg.Any<bool>());

            // Two steps back and one forward should land on the round whose scene is "Test1".
            controller.ChangeMission(false);
            controller.ChangeMission(false);
            controller.ChangeMission(true);
            controller.StartCurrentRound();
            loadSceneManager.Received().LoadSceneAsync("Test1", Arg.Any<LoadSceneMode>(), Arg.Any<bool>());

            // Selecting the second test line and starting should load "Test2".
            controller.MissionsLineClicked(testStuff.TestLines[1]);
            controller.StartCurrentRound();
            loadSceneManager.Received().LoadSceneAsync("Test2", Arg.Any<LoadSceneMode>(), Arg.Any<bool>());
        }

        [UnityTest]
        public IEnumerator Start_Load_Location()
        {
            MockManagers();
            yield return LoadScene();
            
            var testStuff = Object.FindObjectOfType<MissionsUIControllerTestStuff>();
            var controller = context.GetBean<IMissionsUIController>();
            var loadSceneManager = context.GetBean<ILoadSceneManager>();
            
            controller.OnOpen();
            // Opening should check "Test3" readiness with false. After a download click on the
            // third line and a one-second wait, the same check is expected with true.
            loadSceneManager.Received().SceneIsReady("Test3", out _, false);
            controller.LineDownloadClicked(testStuff.TestLines[2]);
            yield return new WaitForSeconds(1);
            loadSceneManager.Received().SceneIsReady("Test3", out _, true);
        }

        private void MockManagers()
        {
            var missionsManager = TestUtils.Mock<IMissionsManager>();
            // Lines are looked up inside the callback, at call time, because the test stuff object
            // exists only after the scene loads, while MockManagers runs before LoadScene.
            missionsManager.GetAvailableMissionsLines().Returns(info =>
            {
                var testStuff = Object.FindObjectOfType<MissionsUIControllerTestStuff>();
                return testStuff.TestLines;
            });
            missionsManager.IsRoundPassed(Arg.Any<int>()).Returns(true);
        }
    }
}
