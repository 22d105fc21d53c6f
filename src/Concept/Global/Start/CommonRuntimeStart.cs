/*
 * Builds the objects every scene relies on: the panel, pool, main-thread, time, scene-loading and
 * info-stash managers, and the effects manager with one effect component per visual-effect tag.
 * BuildInit hands each manager a global object, then sends the effects host to BuildEffects.
 * BuildEffects makes four inactive-held particle prefabs and gives each tag an effect component of
 * the right type, all on the one host. The effects manager is added last and takes every effect
 * component on that host.
 */
using System.Linq;
using Brarorix.Concept.Common.Pool;
using Brarorix.Concept.Common.VisualEffects;
using Brarorix.Concept.Global.InfoStash;
using Brarorix.Concept.Global.LoadScene;
using Brarorix.Concept.Global.MainThread;
using Brarorix.Concept.Global.TimeManager;
using Brarorix.Concept.Round.UIPanel;
using UnityEngine;

namespace Brarorix.Concept.Global.Start
{
    /// <summary>
    /// The objects and data of the common runtime: panels, pool, events, main thread, time, scene loading, info stash, effects.
    /// </summary>
    public static class CommonRuntimeStart
    {
        /// <summary>
        /// The location scenes that come from the content server.
        /// </summary>
        public static readonly string[] RemoteScenes = { "OutdoorLocation" };

        /// <summary>
        /// Effects called with ParentedVFXParameters; tracers, the UI effect and the rest (called
        /// with SimpleDirectedVFXParameters) are told by their tags below.
        /// </summary>
        private static readonly string[] ParentedPrefixes = { "Muzzle fire/", "Buff/", "Damaged/", "Spawn/", "Death/Robot/Explosion", "Test/Muzzle fire" };

        /// <summary>
        /// Runs only while the Init scene is built; the object made for each manager comes from
        /// builder.Global.
        /// </summary>
        public static void BuildInit(SceneBuilder builder)
        {
            builder.Add<PanelManager>(builder.Global("PanelManager"));
            builder.Add<PoolManager>(builder.Global("PoolManager"));
            builder.Add<MainThreadExecutor>(builder.Global("MainThreadExecutor"));
            builder.Add<LocalTimeManager>(builder.Global("TimeManager"));
            // The scene loader gets the same array that MissionsStart uses for the boss rounds'
            // location scene, so the two always agree.
            builder.Add<LoadSceneManager>(builder.Global("LoadSceneManager"), m => SceneBuilder.Set(m, "remoteScenes", RemoteScenes));
            builder.Add<InfoStashManager>(builder.Global("InfoStashManager"));
            BuildEffects(builder, builder.Global("VFXManager"));
        }

        private static void BuildEffects(SceneBuilder builder, GameObject host)
        {
            // Kept with the manager, inactive: only the pool's clones live.
            var prefabs = builder.Object("EffectPrefabs", host.transform, false).transform;
            // Effects of one kind share one prefab, so a prefab's tag component marks the whole
            // kind. Directed effects get no tag component.
            var tracer = builder.Add<TracerPseudoTag>(EffectPrefab(builder, prefabs, "Tracer", false)).gameObject;
            var parented = builder.Add<GunFirePseudoTag>(EffectPrefab(builder, prefabs, "Parented", false)).gameObject;
            var ui = builder.Add<UIEffectPseudoTag>(EffectPrefab(builder, prefabs, "UIParticles", true)).gameObject;
            var directed = EffectPrefab(builder, prefabs, "Directed", false);

            // The first entry of the tag list gets no effect component.
            foreach (var tag in SelectiveStringTagsContainer.VisualEffect.Skip(1))
            {
                // The order of the tests decides the type. Shot tracers and "Test/Tracer" are
                // tested before the parented prefixes, so "Test/Muzzle fire" lands in parented but
                // "Test/Tracer" stays a tracer. For example, "Buff/Heal" matches the "Buff/"
                // prefix and becomes a ParentedVFX, while a tag that matches nothing becomes a
                // DirectedVFX.
                if (tag.StartsWith("Shot tracer/") || tag == "Test/Tracer")
                    Effect<ShotTracerVFX>(builder, host, tag, tracer);
                else if (tag == "Test/UI particles")
                    Effect<UIVFX>(builder, host, tag, ui);
                else if (ParentedPrefixes.Any(tag.StartsWith))
                    Effect<ParentedVFX>(builder, host, tag, parented);
                else
                    Effect<DirectedVFX>(builder, host, tag, directed);
            }

            // Added after the loop, so the list gathered from the host holds every effect
            // component the loop added.
            builder.Add<VFXManager>(host, m => SceneBuilder.Set(m, "effects", host.GetComponents<BaseVFX>()));
        }

        /// <summary>
        /// The prefab is made active under the inactive holder. Its controller is handed the
        /// particle system created a line before, so the two stay paired.
        /// </summary>
        private static GameObject EffectPrefab(SceneBuilder builder, Transform prefabs, string name, bool ui)
        {
            var prefab = builder.Object(name, prefabs, true, ui);
            var particles = builder.Add<ParticleSystem>(prefab);
            builder.Add<SimplePSController>(prefab, c => SceneBuilder.Set(c, "ParticleSystem", particles));
            return prefab;
        }

        private static void Effect<T>(SceneBuilder builder, GameObject host, string tag, GameObject prefab) where T : BaseVFX
        {
            // Set returns the object it was given, which lets the type and prefab fields be set in
            // one nested call.
            builder.Add<T>(host, effect => SceneBuilder.Set(SceneBuilder.Set(effect, "type", tag), "prefab", prefab));
        }
    }
}
