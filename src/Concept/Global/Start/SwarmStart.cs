/*
 * Builds the swarm and scenario objects of the round scene. SwarmManager receives a MobDatabase
 * built here with two mob entries, whose prefabs are assembled from box and sphere hittable parts.
 * ScenarioManager receives the fixed waves and one spawn point Transform per entry of SpawnPoints.
 * A WaveSpawn's SpawnPoint indexes that Transform array, and its Enemy must match a MobStats Name,
 * which is why waves and database both use RobotName and TrooperName.
 */
using System;
using System.Collections.Generic;
using Brarorix.Concept.Global.MobsData;
using Brarorix.Concept.Round.PickUp;
using Brarorix.Concept.Round.Scenario;
using Brarorix.Concept.Round.Swarm;
using UnityEngine;

namespace Brarorix.Concept.Global.Start
{
    /// <summary>
    /// The objects and data of the enemy swarm and the round's scenario.
    /// </summary>
    public static class SwarmStart
    {
        /// <summary>
        /// Shared by the wave spawns and the database entries, which tie them together by name.
        /// </summary>
        public const string RobotName = "RobotSmall";
        public const string TrooperName = "Trooper";

        /// <summary>
        /// At the location's far side, beyond its wall, facing the player.
        /// </summary>
        public static readonly Vector3[] SpawnPoints = { new Vector3(-6f, 0f, 8f), new Vector3(6f, 0f, 8f) };

        /// <summary>
        /// Every round plays the same two waves: four robots, then two robots and a trooper.
        /// </summary>
        public static ScenarioWave[] Waves()
        {
            // Wave one spawns 2 robots at point 0 and 2 at point 1, four in all; wave two spawns 2
            // robots at point 0 and 1 trooper at point 1. Point indices must stay below
            // SpawnPoints.Length, which is 2.
            return new[]
            {
                new ScenarioWave { Spawns = new[] { Spawn(RobotName, 0, 2), Spawn(RobotName, 1, 2) } },
                new ScenarioWave { Spawns = new[] { Spawn(RobotName, 0, 2), Spawn(TrooperName, 1, 1) } }
            };
        }

        public static void BuildRound(SceneBuilder builder, string sceneName)
        {
            var swarm = builder.Object("Swarm");
            builder.Add<SwarmManager>(swarm, manager => SceneBuilder.Set(manager, "database", MobDatabase(builder)));

            var scenario = builder.Object("Scenario");
            var points = new Transform[SpawnPoints.Length];
            for (var i = 0; i < points.Length; i++)
            {
                // The points are named SpawnPoint1 and SpawnPoint2, one-based, while their array
                // index stays zero-based.
                points[i] = builder.Object("SpawnPoint" + (i + 1), scenario.transform).transform;
                points[i].position = SpawnPoints[i];
                // LookRotation(Vector3.back) turns each point to face -z, toward the player at z
                // -6.
                points[i].rotation = Quaternion.LookRotation(Vector3.back);
            }
            builder.Add<ScenarioManager>(scenario, manager =>
            {
                manager.Waves = Waves();
                manager.SpawnPoints = points;
            });
        }

        private static WaveSpawn Spawn(string enemy, int point, int count)
        {
            return new WaveSpawn { Enemy = enemy, SpawnPoint = point, Count = count };
        }

        /// <summary>
        /// A melee robot that always drops a coin, and a trooper that drops a coin or a bigger one.
        /// </summary>
        private static MobDatabase MobDatabase(SceneBuilder builder)
        {
            // One coin prefab backs every drop; only MoneyCount and Chance differ between drops.
            var coin = builder.Prefab("Coin");
            builder.Add<MeshRenderer>(coin);
            var database = ScriptableObject.CreateInstance<MobDatabase>();
            // The robot is the BaseMonster entry: 100 health, 10 damage at attack speed 1.
            database.MobList.Add(new MobStats
            {
                Name = RobotName, ModelPrefab = MobPrefab(builder, RobotName, false), BehaviourType = MobBehaviourType.BaseMonster,
                MaxHealth = 100f, AttackDamage = 10f, AttackSpeed = 1f, MovementAnimationSpeed = 1f, Radius = 0.5f,
                PickUpStuff = Drops(new PickUpDrop { PickUpPrefab = coin, MoneyCount = 5, Chance = 1f }),
                VocalizeSound = "Enemy/Vocal/Robot", damagedEffectType = "Damaged/Robot/Sparks",
                deathEffectType = "Death/Robot/Explosion", deathByHeadshotEffectType = "Death/Robot/Head explosion"
            });
            // The trooper has less health and damage than the robot, attacks at half its speed and
            // animates its movement 1.2 times faster.
            database.MobList.Add(new MobStats
            {
                Name = TrooperName, ModelPrefab = MobPrefab(builder, TrooperName, true), BehaviourType = MobBehaviourType.Trooper,
                MaxHealth = 60f, AttackDamage = 5f, AttackSpeed = 0.5f, MovementAnimationSpeed = 1.2f, Radius = 0.5f,
                PickUpStuff = Drops(new PickUpDrop { PickUpPrefab = coin, MoneyCount = 5, Chance = 0.5f },
                    new PickUpDrop { PickUpPrefab = coin, MoneyCount = 10, Chance = 0.5f }),
                VocalizeSound = "Enemy/Vocal/Man", damagedEffectType = "Damaged/Humanoid/Blood",
                deathEffectType = "Damaged/Humanoid/Blood", deathByHeadshotEffectType = "Death/Humanoid/Head explosion"
            });
            return database;
        }

        private static PickUpStuff Drops(params PickUpDrop[] drops)
        {
            // Copies the params array into a new list and sets it as the private dropTable field;
            // Set returns the PickUpStuff itself.
            return SceneBuilder.Set(new PickUpStuff(), "dropTable", new List<PickUpDrop>(drops));
        }

        /// <summary>
        /// An Animator and a BonesHelper on the root; a body (the chest) and a head (on a neck)
        /// with their hittable colliders and renderers; the trooper's muzzle and tie.
        /// </summary>
        private static GameObject MobPrefab(SceneBuilder builder, string name, bool trooper)
        {
            var mob = builder.Prefab(name);
            builder.Add<Animator>(mob);
            // The body box is 1.5 tall and centred at y 0.75, so it spans y 0 to 1.5, which puts
            // the neck at its top.
            var body = Part<BoxCollider>(builder, mob.transform, "Body", new Vector3(0f, 0.75f, 0f), HittableType.Body,
                collider => collider.size = new Vector3(0.8f, 1.5f, 0.5f));
            var neck = builder.Object("Neck", mob.transform).transform;
            neck.localPosition = new Vector3(0f, 1.5f, 0f);
            // The head sphere, radius 0.25, is centred 0.25 above the neck, so it spans y 1.5 to
            // 2.
            var head = Part<SphereCollider>(builder, neck, "Head", new Vector3(0f, 0.25f, 0f), HittableType.Head,
                collider => collider.radius = 0.25f);
            // Both mob kinds get a muzzle under the body.
            var muzzle = builder.Object("Muzzle", body.transform).transform;
            muzzle.localPosition = new Vector3(0.3f, 0.5f, 0.5f);
            builder.Add<BonesHelper>(mob, bones =>
            {
                SceneBuilder.Set(bones, "chest", body.transform);
                SceneBuilder.Set(bones, "head", head.transform);
                // True only for troopers.
                SceneBuilder.Set(bones, "shrinkNeckWithHead", trooper);
                SceneBuilder.Set(bones, "muzzle", muzzle);
            });
            if (trooper)
            {
                var tie = builder.Object("Tie", body.transform);
                // The cloth starts disabled, and TieInit is added after it on the same object.
                builder.Add<Cloth>(tie, cloth => cloth.enabled = false);
                builder.Add<TieInit>(tie);
            }
            return mob;
        }

        private static T Part<T>(SceneBuilder builder, Transform parent, string name, Vector3 position, HittableType type,
            Action<T> shape) where T : Collider
        {
            var part = builder.Object(name, parent);
            part.transform.localPosition = position;
            builder.Add<MeshRenderer>(part);
            // T is inferred from the shape callback, so the callback both picks the collider type
            // and sizes it.
            var collider = builder.Add(part, shape);
            // Set returns its target, so the two calls chain to fill hittableType and then
            // hittableCollider on the same SwarmHittable.
            builder.Add<SwarmHittable>(part,
                hittable => SceneBuilder.Set(SceneBuilder.Set(hittable, "hittableType", type), "hittableCollider", collider));
            return collider;
        }
    }
}
