using System;
using System.Linq;
using System.Reflection;
using Brarorix.Concept.Common;
using Brarorix.Concept.Menu.Options;
using Brarorix.Concept.Round.Player;
using Brarorix.Concept.Round.Scenario;
using Brarorix.Concept.Round.Swarm;
using Brarorix.Injectro.Core;
using NSubstitute;
using NUnit.Framework;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace Brarorix.Tests.Shoot
{
    /// <summary>
    /// Loads a round scene as a started round does, with substitutes for the global beans the game
    /// does not build yet and for the options (whose listener the test calls).
    /// </summary>
    public abstract class RoundTest : GameTest
    {
        protected ISwarmManager swarm;
        protected IScenarioManager scenario;
        protected Action<OptionsChengedEvent> optionChanged;

        /// <summary>
        /// With substitutes, the swarm and the scenario are substitutes too: hits and events are read
        /// from them.
        /// </summary>
        protected void LoadRound(string scene, bool substitutes = true)
        {
            UnityEngine.Random.InitState(2);
            var options = Substitute.For<IOptionsUIController>();
            options.AddListener(Arg.Any<OptionsChengedEvent>(), Arg.Do<Action<OptionsChengedEvent>>(action => optionChanged = action), Arg.Any<EventContextType>());
            Mocks.Add<IOptionsUIController>(options);
            if (substitutes)
            {
                Mocks.Add<ISwarmManager>(swarm = Substitute.For<ISwarmManager>());
                Mocks.Add<IScenarioManager>(scenario = Substitute.For<IScenarioManager>());
            }
            SceneManager.LoadScene(scene);
            EngineHost.RunFrames(2);
        }

        /// <summary>
        /// An enemy's part (or another hittable) with a 1.5 unit box.
        /// </summary>
        protected static T Target<T>(Vector3 position, HittableType type = HittableType.Body) where T : Hittable
        {
            var target = new GameObject(typeof(T).Name);
            target.transform.position = position;
            var collider = target.AddComponent<BoxCollider>();
            collider.size = Vector3.one * 1.5f;
            var hittable = target.AddComponent<T>();
            Concept.Global.Start.SceneBuilder.Set(Concept.Global.Start.SceneBuilder.Set(hittable, "hittableType", type), "hittableCollider", collider);
            return hittable;
        }

        protected static void RunUntil(Func<bool> condition, float seconds)
        {
            var end = Time.time + seconds;
            while (!condition())
            {
                Assert.Less(Time.time, end, "Timed out");
                EngineHost.RunFrames(1);
            }
        }

        protected static float PlayerHealth()
        {
            return (float) typeof(PlayerManager).GetField("health", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Find<PlayerManager>());
        }

        /// <summary>
        /// Kills the living enemies of the swarm.
        /// </summary>
        protected static int KillEnemies()
        {
            var swarmManager = Find<SwarmManager>();
            var living = Object.FindObjectsOfType<SwarmHittable>().Where(part => part.HittableType == HittableType.Body && 
                swarmManager.GetEnemyContainerInfoByID(part.EnemyID) is { IsDead: false } enemy && enemy.ID == part.EnemyID).ToList();
            foreach (var part in living)
                swarmManager.TransmitHit(part, 1000f, part.transform.position);
            return living.Count;
        }
    }
}
