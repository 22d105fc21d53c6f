using Brarorix.Concept.Global.DailyTasks;
using Brarorix.Concept.Global.InfoStash;
using Brarorix.Concept.Global.RemoteConfig;
using Brarorix.Concept.Menu.Missions;
using Brarorix.Concept.Round.Shoot;
using Brarorix.Injectro.Core;
using NSubstitute;
using NUnit.Framework;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Brarorix.Tests.Round
{
    /// <summary>
    /// Loads a round scene as the missions screen does: the info stash filled, then the scene.
    /// </summary>
    public abstract class RoundTest : GameTest
    {
        protected IShootManager shootManager;

        protected static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f)
        {
            Assert.Less(Vector3.Distance(expected, actual), tolerance, "Expected " + expected + " but was " + actual);
        }

        protected static T Bean<T>() where T : class
        {
            return SceneContext.Instance.GetBean<T>();
        }

        protected void LoadRound(IRemoteConfigManager remoteConfig = null)
        {
            Random.InitState(1);
            shootManager = Substitute.For<IShootManager>();
            Mocks.Add<IShootManager>(shootManager);
            // TEMP until the global beans land
            Mocks.Add<IDailyTasksManager>(Substitute.For<IDailyTasksManager>());
            Mocks.Add<Brarorix.Concept.Menu.Options.IOptionsUIController>(Substitute.For<Brarorix.Concept.Menu.Options.IOptionsUIController>());
            if (remoteConfig != null)
                Mocks.Add<IRemoteConfigManager>(remoteConfig);

            var stash = Find<IInfoStashManager>();
            stash.SetLineID(0);
            stash.SetLineType(MissionsLineType.Main);
            stash.SetRoundID(1);
            stash.SetRoundStatus(RoundStatus.None);
            stash.SetOverridedWeaponsInfo(new OverridedWeaponInfo[0]);
            SceneManager.LoadScene("RoundMainT1_1");
            EngineHost.RunFrames(2);
        }
    }
}
