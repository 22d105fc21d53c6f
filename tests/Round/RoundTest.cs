/*
 * Base class for the round tests. LoadRound resets the random seed, can register a remote-config
 * mock, switches off auto attack and starts a round, then runs two frames. The remaining helpers
 * read round state through the scene context, find swarm parts and kill enemies by hitting them.
 * Position checks use a distance tolerance, and waiting loops use game time.
 */
using System;
using System.Linq;
using System.Reflection;
using Brarorix.Concept.Global.RemoteConfig;
using Brarorix.Concept.Menu.Missions;
using Brarorix.Concept.Menu.Options;
using Brarorix.Concept.Round.Player;
using Brarorix.Concept.Round.Swarm;
using Brarorix.Injectro.Core;
using NUnit.Framework;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace Brarorix.Tests.Round
{
    /// <summary>
    /// Starts a round as the game does, the auto attack switched off in the options first: the first
    /// mission's from the missions screen, another by loading its scene.
    /// </summary>
    public abstract class RoundTest : GameTest
    {
        /// <summary>
        /// The SwarmManager is searched for again on every access, so it always matches the round
        /// that is currently loaded.
        /// </summary>
        protected static SwarmManager Swarm => Find<SwarmManager>();

        protected static void LoadRound(string scene = null, IRemoteConfigManager remoteConfig = null)
        {
            // The seed is fixed at 1 so that spawns, drops and other random choices repeat from
            // run to run.
            UnityEngine.Random.InitState(1);
            if (remoteConfig != null)
                Mocks.Add<IRemoteConfigManager>(remoteConfig);
            Find<OptionsUIController>().SwitchAutoAttack();
            if (scene != null)
                SceneManager.LoadScene(scene);
            else
            {
                var missions = Find<MissionsView>();
                missions.Open();
                missions.StartButtonClick();
            }
            // Two frames let the new scene load and its scene-context beans resolve before a test
            // reads them.
            EngineHost.RunFrames(2);
        }

        protected static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f)
        {
            // The vectors pass when they are closer than the tolerance, which is 0.01 units by
            // default; the message shows both values.
            Assert.Less(Vector3.Distance(expected, actual), tolerance, "Expected " + expected + " but was " + actual);
        }

        protected static T Bean<T>() where T : class
        {
            return SceneContext.Instance.GetBean<T>();
        }

        protected static void RunUntil(Func<bool> condition, float seconds)
        {
            // The condition is checked before each frame, so if it is already true no frames run;
            // the test fails once game time reaches the end time while the condition is still
            // false.
            var end = Time.time + seconds;
            while (!condition())
            {
                Assert.Less(Time.time, end, "Timed out");
                EngineHost.RunFrames(1);
            }
        }

        protected static float PlayerHealth()
        {
            // Reads the player's private health field by reflection, since the tests need the raw
            // value; this throws if the field is renamed.
            return (float) typeof(PlayerManager).GetField("health", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Find<PlayerManager>());
        }

        protected static SwarmHittable Part(int enemyId, HittableType type = HittableType.Body)
        {
            // First throws if no part has that enemy ID and hittable type.
            return Object.FindObjectsOfType<SwarmHittable>().First(part => part.EnemyID == enemyId && part.HittableType == type);
        }

        protected static void Kill(int enemyId, HittableType type = HittableType.Body)
        {
            var part = Part(enemyId, type);
            // A 1000-point hit is far above the 100 HP the tests see, so one hit kills.
            Swarm.TransmitHit(part, 1000f, part.transform.position);
        }

        /// <summary>
        /// Kills the living enemies of the swarm.
        /// </summary>
        protected static int KillEnemies()
        {
            // Only body parts are counted, so each enemy appears once. An enemy is skipped if it
            // is dead, or if its container no longer holds that ID because it has been cleared or
            // reused. The return value is how many enemies were killed.
            var living = Object.FindObjectsOfType<SwarmHittable>().Where(part => part.HittableType == HittableType.Body &&
                Swarm.GetEnemyContainerInfoByID(part.EnemyID) is { IsDead: false } enemy && enemy.ID == part.EnemyID).ToList();
            foreach (var part in living)
                Kill(part.EnemyID);
            return living.Count;
        }
    }
}
