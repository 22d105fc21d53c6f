using System;
using System.Linq;
using Brarorix.Concept.Round.AvaliableArea;
using Brarorix.Concept.Round.Environment;
using Brarorix.Concept.Round.Player;
using Brarorix.Concept.Round.Shoot;
using UnityEngine;

namespace Brarorix.Concept.Global.Start
{
    /// <summary>
    /// The objects and data of shooting, the location's environment objects and the available area.
    /// </summary>
    public static class ShootStart
    {
        /// <summary>
        /// The player's route in the rounds that have one: it starts at the first point and walks
        /// to the next one after each cleared wave.
        /// </summary>
        public static readonly Vector3[] RoutePoints = { RoundStart.PlayerPosition, new Vector3(5f, 0f, -5f) };
        public static readonly string[] RouteRounds = { "RoundMainT1_2", "RoundMainT1_24", "RoundMainT1_Boss" };

        public static void BuildRound(SceneBuilder builder, string sceneName)
        {
            var shoot = builder.Object("Shoot");
            builder.Add<ShootManager>(shoot, manager =>
            {
                manager.ShootLayerMask = ~0;
                SceneBuilder.Set(SceneBuilder.Set(manager, "bodyHitEffectType", "Hit/Body"), "dustHitEffectType", "Hit/Dust");
            });
            builder.Add<EnvironmentManager>(shoot);
            builder.Add<AvaliableAreaManager>(shoot, manager => SceneBuilder.Set(manager, "dataBase", AreaData(builder)));

            // The barrel in sight of the player, beside the path the left spawn point's enemies walk;
            // the fire on that path, on their side of the barrel.
            var content = builder.Add<LocationContent>(builder.Object("LocationContent"));
            content.EnvironmentObjects = new BaseEnvironmentObject[]
            {
                EnvironmentObject<BreakingEnvironmentObject>(builder, content, "Crate", new Vector3(4f, 0.5f, 3f), crate =>
                {
                    crate.MaxHP = 50f;
                    crate.DestroySoundType = "Hit/MeeleHit";
                    crate.DestroyVisualEffect = "Explosion/Dust";
                }),
                EnvironmentObject<DetonateEnvironmentObject>(builder, content, "Barrel", new Vector3(-4.5f, 0.5f, 2.5f), barrel =>
                {
                    barrel.MaxHP = 20f;
                    barrel.DestroySoundType = "Item/Grenade";
                    barrel.DestroyVisualEffect = "Explosion/Simple/Medium";
                    barrel.ExplosionRadius = 4f;
                    barrel.ExplosionDamage = 100f;
                }),
                EnvironmentObject<KillerEnvironmentObject>(builder, content, "Fire", new Vector3(-6.8f, 0.5f, 2.2f), fire =>
                    SceneBuilder.Set(SceneBuilder.Set(fire, "killRadius", 1.5f), "damagePerSecond", 10f))
            };

            if (!RouteRounds.Contains(sceneName))
                return;
            var route = builder.Object("PlayerRoute").transform;
            var points = RoutePoints.Select((position, i) =>
            {
                var point = builder.Object("RoutePoint" + i, route).transform;
                point.position = position;
                return point;
            }).ToArray();
            builder.Add<PlayerRouteManager>(GameStart.Find<PlayerManager>().gameObject, manager => manager.RoutePoints = points);
        }

        /// <summary>
        /// Told once the round scene's objects are active: the environment manager takes the
        /// location's objects.
        /// </summary>
        public static void LocationBuilt()
        {
            GameStart.Find<EnvironmentManager>()?.InitEnvironmentObjects();
        }

        private static T EnvironmentObject<T>(SceneBuilder builder, Component content, string name, Vector3 position, Action<T> setup)
            where T : BaseEnvironmentObject
        {
            var item = builder.Object(name, content.transform);
            item.transform.position = position;
            var collider = builder.Add<BoxCollider>(item);
            builder.Add<MeshRenderer>(item);
            return builder.Add<T>(item, environmentObject =>
            {
                SceneBuilder.Set(environmentObject, "hittableCollider", collider);
                environmentObject.HitSoundType = "Hit/BulletHit";
                environmentObject.HitVisualEffect = "Hit/Sparks";
                setup(environmentObject);
            });
        }

        /// <summary>
        /// The walls (each with the Animator that shows it) and the next point's marker.
        /// </summary>
        private static AvaliableAreaManagerDataBase AreaData(SceneBuilder builder)
        {
            var data = ScriptableObject.CreateInstance<AvaliableAreaManagerDataBase>();
            data.InvisibleWallObjects = new[] { InvisibleWallType.Empty, InvisibleWallType.Dark }.Select(type =>
            {
                var wall = builder.Prefab("InvisibleWallMesh" + type);
                builder.Add<Animator>(wall);
                builder.Add<MeshRenderer>(wall);
                return new InvisibleWallObject { Type = type, InvisibleWallPrefab = wall };
            }).ToArray();
            data.NextPointEffectPrefab = builder.Prefab("NextPointMarker");
            builder.Add<ParticleSystem>(data.NextPointEffectPrefab);
            return data;
        }
    }
}
