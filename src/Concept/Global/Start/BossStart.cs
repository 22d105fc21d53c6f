/*
 * Builds boss content for a round scene through SceneBuilder. Every round gets a Bosses object
 * with a BossManager. Rounds listed in BossRounds also get a spawn point, a route and a BossStage
 * holding the boss prefab and its action list. Each boss factory goes through Boss<T>, which first
 * builds a model prefab with an Animator, root motion and hittable body and head, then the boss
 * component with shared settings, and finally applies the boss's own settings. The helpers at the
 * end only build data objects: melee attacks, hit animations, waves, actions and clips.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brarorix.Concept.Round.Boss;
using Brarorix.Concept.Round.MovementAssistant;
using Brarorix.Concept.Round.PickUp;
using Brarorix.Concept.Round.Swarm;
using UnityEngine;

namespace Brarorix.Concept.Global.Start
{
    /// <summary>
    /// The objects and data of bosses.
    /// </summary>
    public static class BossStart
    {
        /// <summary>
        /// The boss rounds and their boss, which comes once the round's waves are cleared.
        /// </summary>
        public static readonly Dictionary<string, Func<SceneBuilder, BaseBoss>> BossRounds = new Dictionary<string, Func<SceneBuilder, BaseBoss>>
        {
            { "RoundMainT1_Boss", PencilBoss },
            { "RoundMainT1_24", SimpleBoss }
        };

        /// <summary>
        /// The boss spawns here, turned to face Vector3.back, toward negative z.
        /// </summary>
        public static readonly Vector3 SpawnPosition = new Vector3(0f, 0f, 9f);
        /// <summary>
        /// Each point becomes a child object under Bosses, named BossRoutePoint0, BossRoutePoint1
        /// and so on, in this order.
        /// </summary>
        public static readonly Vector3[] Route = { new Vector3(4f, 0f, 5f), new Vector3(3f, 0f, -2f) };

        public static void BuildRound(SceneBuilder builder, string sceneName)
        {
            var bosses = builder.Object("Bosses");
            builder.Add<BossManager>(bosses);
            // A scene with no entry, such as RoundSupportT1_1, stops after the BossManager, with
            // no spawn point, route or stage.
            if (!BossRounds.TryGetValue(sceneName, out var createBoss))
                return;

            var spawnPoint = builder.Object("BossSpawnPoint", bosses.transform).transform;
            spawnPoint.position = SpawnPosition;
            spawnPoint.rotation = Quaternion.LookRotation(Vector3.back);
            // Select's index is used in the names, and the route array keeps Route's order.
            var route = Route.Select((position, i) =>
            {
                var point = builder.Object("BossRoutePoint" + i, bosses.transform).transform;
                point.position = position;
                return point;
            }).ToArray();
            // Its actions, one after another: the counted ones until the boss reports them finished.
            var prefab = createBoss(builder);
            builder.Add<BossStage>(bosses, stage =>
            {
                stage.Boss = prefab;
                stage.SpawnPoint = spawnPoint;
                stage.Route = route;
                // The list is chosen by the prefab's type. SimpleBoss summons with count 1 and
                // then melee attacks. Any other boss gets PencilBoss's list: summoning with count
                // 3, then the area attack. Each ID is the int value of that boss's own action
                // enum, so the two enums' values can coincide.
                stage.Actions = prefab is SimpleBoss
                    ? new[] { Action((int) SimpleBossActionTypes.SummonMinions, 1), Action((int) SimpleBossActionTypes.MeleeAttak, -1) }
                    : new[] { Action((int) PencilBossActionTypes.SummonMinions, 3), Action((int) PencilBossActionTypes.AOE, -1) };
            });
        }

        /// <summary>
        /// Melee hits; summoning only plays its clip; drops money.
        /// </summary>
        private static BaseBoss SimpleBoss(SceneBuilder builder)
        {
            var money = builder.Prefab("BossMoney");
            builder.Add<MeshRenderer>(money);
            var drop = new PickUpStuff();
            SceneBuilder.Set(drop, "dropTable", new List<PickUpDrop> { new PickUpDrop { PickUpPrefab = money, MoneyCount = 100, Chance = 1f } });
            return Boss<SimpleBoss>(builder, "SimpleBoss", "Brute", 300f, drop, boss =>
            {
                SceneBuilder.Set(boss, "meleeAttakStuff", Melee("Punch", 1.2f, 5.5f, "Hit/Sparks"));
                SceneBuilder.Set(boss, "summoningAnimationClip", Clip("Summon", 2f));
                SceneBuilder.Set(boss, "stunDamageThreashold", 40f);
            });
        }

        /// <summary>
        /// Cycles summoning waves of minions and an area attack that reaches the player anywhere.
        /// </summary>
        private static BaseBoss PencilBoss(SceneBuilder builder)
        {
            var summon = new SummonMinionsStuff();
            SceneBuilder.Set(summon, "SpawnMinionVisulaEffect", "Spawn/Robot/Simple");
            SceneBuilder.Set(summon, "summonAnimationClip", Clip("Summon", 2f));
            // Mob types are SwarmStart's names, so renaming a mob there carries over here.
            SceneBuilder.Set(summon, "waveList", new List<MinionWave>
            {
                Wave(new MinionSpawnInfo { MobType = SwarmStart.RobotName, Count = 2 }),
                Wave(new MinionSpawnInfo { MobType = SwarmStart.RobotName, Count = 2 }, new MinionSpawnInfo { MobType = SwarmStart.TrooperName, Count = 1 })
            });
            // Given an empty PickUpStuff, with no drop table set here.
            return Boss<PencilBoss>(builder, "PencilBoss", "Pencil", 500f, new PickUpStuff(), boss =>
            {
                SceneBuilder.Set(boss, "actionChangeTime", 4f);
                SceneBuilder.Set(boss, "meleeAttakStuff", Melee("Slam", 2f, 30f, "Special/Boss/AOE/Rings"));
                SceneBuilder.Set(boss, "summonStuff", summon);
                SceneBuilder.Set(boss, "stunDamageThreashold", 60f);
                // Names the same two actions, in the same order, as this boss's stage list in
                // BuildRound.
                SceneBuilder.Set(boss, "pattern", new List<PencilBossActionTypes> { PencilBossActionTypes.SummonMinions, PencilBossActionTypes.AOE });
            });
        }

        /// <summary>
        /// The boss's prefab and its model's: an Animator with its controller and root motion, a
        /// body and a head to hit.
        /// </summary>
        private static T Boss<T>(SceneBuilder builder, string name, string bossName, float maxHP, PickUpStuff drop, Action<T> setup)
            where T : BaseBoss
        {
            // The model prefab takes the boss name plus Model, and the boss prefab below takes the
            // bare name, for example PencilBossModel and PencilBoss.
            var model = builder.Prefab(name + "Model");
            builder.Add<Animator>(model, animator =>
            {
                // Every boss gets the same six one-second clips, in a controller named after it.
                animator.runtimeAnimatorController = new RuntimeAnimatorController
                {
                    name = name + "Controller",
                    animationClips = new[] { "Idle", "Move", "Action", "Hit", "Die", "Celebrate" }.Select(clip => Clip(clip, 1f)).ToArray()
                };
                animator.applyRootMotion = true;
            });
            builder.Add<ApplyRootMotion>(model);
            // The head box sits on top of the body box. The body spans y 0 to 2 around its centre
            // at 1, and the head spans 2 to 2.8 around 2.4.
            Part(builder, model, HittableType.Body, new Vector3(0f, 1f, 0f), new Vector3(1.5f, 2f, 1.5f));
            Part(builder, model, HittableType.Head, new Vector3(0f, 2.4f, 0f), new Vector3(0.8f, 0.8f, 0.8f));

            return builder.Add<T>(builder.Prefab(name), boss =>
            {
                SceneBuilder.Set(boss, "BossPrefab", model);
                SceneBuilder.Set(boss, "bossName", bossName);
                SceneBuilder.Set(boss, "maxHP", maxHP);
                SceneBuilder.Set(boss, "pickUpStuff", drop);
                SceneBuilder.Set(boss, "hitStuff", Hits());
                SceneBuilder.Set(boss, "movementAssistantSettings", new MovementAssistantSettings());
                // setup runs last, so a boss's own settings come after the shared ones and win for
                // any field both set.
                setup(boss);
            });
        }

        private static void Part(SceneBuilder builder, GameObject model, HittableType type, Vector3 position, Vector3 size)
        {
            // Named after the hittable type, so the two children are Body and Head.
            var part = builder.Object(type.ToString(), model.transform);
            part.transform.localPosition = position;
            var collider = builder.Add<BoxCollider>(part, box => box.size = size);
            builder.Add<BossHittable>(part, hittable => SceneBuilder.Set(SceneBuilder.Set(hittable, "hittableType", type), "hittableCollider", collider));
        }

        /// <summary>
        /// Both bosses share the 2 to 3 delay range, the 10 to 15 damage range and the effect
        /// offset; only the clip name, clip length, reach and hit effect differ. NormalizedHitTime
        /// 0.5 puts the hit halfway through the clip, 0.6 seconds into the Brute's 1.2-second
        /// Punch.
        /// </summary>
        private static MeleeAttakStuff Melee(string clip, float length, float distance, string effect)
        {
            return new MeleeAttakStuff
            {
                MeleeAttakAnimationClips = new[]
                {
                    new MeleeAttakStuff.MeleeAttakAnimationStuff { Name = clip, MeleeAttakAnimationClip = Clip(clip, length), NormalizedHitTime = 0.5f }
                },
                EffectLocalOffset = new Vector3(0f, 1f, 1.5f),
                HitSoundEffect = "Hit/MeeleHit",
                HitVisualEffect = effect,
                MeleeAttakDelayRange = new Vector2(2f, 3f),
                MeleeAttakDamageRange = new Vector2(10f, 15f),
                MeleeAttakDistance = distance
            };
        }

        private static HitStuff Hits()
        {
            // One hit animation per hittable type, named after it and playing a 0.5-second clip,
            // HitBody or HitHead.
            return new HitStuff
            {
                HitAnimations = new[] { HittableType.Body, HittableType.Head }.Select(type => new HitStuff.AnimationStuff
                {
                    Name = type.ToString(), AnimationClip = Clip("Hit" + type, 0.5f), HittableType = type
                }).ToArray()
            };
        }

        private static MinionWave Wave(params MinionSpawnInfo[] minions)
        {
            // Copies the given minions into a new list, one wave per call.
            return new MinionWave { MinionsToSpawn = minions.ToList() };
        }

        private static BossAction Action(int id, int count)
        {
            return new BossAction { ID = id, Count = count };
        }

        private static AnimationClip Clip(string name, float length)
        {
            // Builds a clip that carries only a name and a length, with no curves.
            return new AnimationClip { name = name, length = length };
        }
    }
}
