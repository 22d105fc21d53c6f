using System;
using Brarorix.Concept.Common;
using Brarorix.Concept.Global.Goods;
using Brarorix.Concept.Global.Preference;
using Brarorix.Concept.Global.RemoteConfig;
using Brarorix.Concept.Global.Sound;
using Brarorix.Concept.Global.Weapons;
using Brarorix.Concept.Menu.Options;
using Brarorix.Concept.Round.Scenario;
using Brarorix.Concept.Round.Swarm;
using Brarorix.Injectro.Core;
using NSubstitute;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Brarorix.Tests.Shoot
{
    /// <summary>
    /// Loads a round scene as a started round does. The swarm and the scenario are substitutes
    /// (hits and events are read from them), and so are the global beans the game does not build yet.
    /// </summary>
    public abstract class RoundTest : GameTest
    {
        protected ISwarmManager swarm;
        protected IScenarioManager scenario;
        protected Action<OptionsChengedEvent> optionChanged;

        protected void LoadRound(string scene)
        {
            var weapon = new WeaponConfig
            {
                TracerType = "Shot tracer/Bullet/Light", MuzzleFireType = "Muzzle fire/Bullet/Medium", ShootSound = "Weapon/ShootM4",
                BulletsCount = 1, RangeModifier = 0.5f, StartScatter = 0.01f, ScatterRecoveryTime = 0.5f,
                Stats = new[] { Stat(WeaponStatType.Damage, 20f), Stat(WeaponStatType.FireRate, 2f), Stat(WeaponStatType.Range, 15f), Stat(WeaponStatType.Stability, 20f) }
            };
            Missing<ISoundManager>();
            Missing<IPreferenceManager>();
            Missing<IRemoteConfigManager>();
            Missing<IGoodsManager>()?.GetEquippedWeapons().Returns(new[] { weapon });
            Missing<IWeaponManager>()?.GetWeapon(Arg.Any<int>(), Arg.Any<int[]>()).Returns(weapon);
            var options = Substitute.For<IOptionsUIController>();
            options.AddListener(Arg.Any<OptionsChengedEvent>(), Arg.Do<Action<OptionsChengedEvent>>(action => optionChanged = action), Arg.Any<EventContextType>());
            Mocks.Add<IOptionsUIController>(options);
            Mocks.Add<ISwarmManager>(swarm = Substitute.For<ISwarmManager>());
            Mocks.Add<IScenarioManager>(scenario = Substitute.For<IScenarioManager>());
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

        private static T Missing<T>() where T : class, IBean
        {
            if (Find<T>() != null)
                return null;
            var mock = Substitute.For<T>();
            Mocks.Add<T>(mock);
            return mock;
        }

        private static WeaponStat Stat(WeaponStatType type, float value) => new WeaponStat { Type = type, Value = value };
    }
}
