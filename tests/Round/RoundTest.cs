using Brarorix.Concept.Global.RemoteConfig;
using Brarorix.Concept.Menu.Missions;
using Brarorix.Concept.Round.Shoot;
using Brarorix.Injectro.Core;
using NSubstitute;
using NUnit.Framework;
using UnityEngine;

namespace Brarorix.Tests.Round
{
    /// <summary>
    /// Starts the first mission's round from the missions screen, with the shots left out.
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
            if (remoteConfig != null)
                Mocks.Add<IRemoteConfigManager>(remoteConfig);

            var missions = Find<MissionsView>();
            missions.Open();
            missions.StartButtonClick();
            EngineHost.RunFrames(2);
        }
    }
}
