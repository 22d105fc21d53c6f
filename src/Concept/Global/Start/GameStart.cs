/*
 * Replaces scene files. Boot resets shared state, subscribes to scene loads and opens the Init
 * scene. On every load, OnSceneLoaded picks a builder set by scene name: Init, Menu, or a round
 * scene in the tag list. It records objects kept across scenes, resolves the scene's context over
 * the scene and those kept roots, activates the built objects, then tells ShootStart the location
 * is built. Find looks through the active scene's roots plus the kept roots, so later code can
 * reach objects that outlive their scene.
 */
using System.Collections.Generic;
using System.Linq;
using Brarorix.Injectro.Core;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Brarorix.Concept.Global.Start
{
    /// <summary>
    /// The game's start. It plays the part of the scene files: for each loaded scene it creates the
    /// scene's objects with their components and data, then resolves the scene's context.
    /// </summary>
    public static class GameStart
    {
        public const string InitSceneName = "InitScene";
        public const string MenuSceneName = "Menu";

        /// <summary>
        /// Shared across loads. Objects from earlier scenes that stay alive are added here, and
        /// entries whose objects were destroyed are dropped lazily in LoadedRoots.
        /// </summary>
        private static readonly List<GameObject> keptRoots = new List<GameObject>();

        [RuntimeInitializeOnLoadMethod]
        public static void Boot()
        {
            // Clearing the kept roots, the mocks and the global context first means a fresh boot
            // starts from no state left by an earlier run.
            keptRoots.Clear();
            Mocks.Clear();
            GlobalContext.Drop();
            SceneManager.sceneLoaded += OnSceneLoaded;
            SceneManager.LoadScene(InitSceneName);
        }

        /// <summary>
        /// The roots of the loaded scene and of the objects kept across scenes.
        /// </summary>
        public static IEnumerable<GameObject> LoadedRoots()
        {
            // Unity's == null is true for destroyed objects, so this removes roots that no longer
            // exist before they are listed.
            keptRoots.RemoveAll(root => root == null);
            return SceneManager.GetActiveScene().GetRootGameObjects().Concat(keptRoots);
        }

        /// <summary>
        /// The first component of type T in the loaded roots, inactive objects included.
        /// </summary>
        public static T Find<T>() where T : class
        {
            // Returns null when nothing matches. Active scene roots come before kept roots, so a
            // match in the scene wins.
            return LoadedRoots().SelectMany(root => root.GetComponentsInChildren<T>(true)).FirstOrDefault();
        }

        private static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            Debug.Log("Scene loaded: " + scene.name);
            var builder = new SceneBuilder();
            // Any other scene name builds nothing, but its context is still resolved and activated
            // below.
            if (scene.name == InitSceneName)
                BuildInitScene(builder);
            else if (scene.name == MenuSceneName)
                BuildMenuScene(builder);
            else if (SelectiveStringTagsContainer.SceneNames.Contains(scene.name))
                BuildRoundScene(builder, scene.name);
            // Kept objects are added before resolving, so the context sees them. Activation comes
            // only after the context is resolved, so components such as HomeOpener have their
            // injected fields set by the time they start.
            keptRoots.AddRange(builder.Kept);
            SceneContext.Resolve(scene, keptRoots);
            builder.Activate();
            ShootStart.LocationBuilt();
            // After Init, the privacy policy view opens, and its callback loads the Menu scene.
            // This is how the game moves past Init.
            if (scene.name == InitSceneName)
                Find<Menu.PrivacyPolicy.IPrivacyPolicyView>().Open(() => SceneManager.LoadScene(MenuSceneName));
        }

        private static void BuildInitScene(SceneBuilder builder)
        {
            CommonRuntimeStart.BuildInit(builder);
            ServicesStart.BuildInit(builder);
            AnalyticsAdsStart.BuildInit(builder);
            GoodsStart.BuildInit(builder);
            DailyTasksStart.BuildInit(builder);
            EnergyStart.BuildInit(builder);
            MissionsStart.BuildInit(builder);
            HomeStart.BuildInit(builder);
        }

        private static void BuildMenuScene(SceneBuilder builder)
        {
            DailyTasksStart.BuildMenu(builder);
            EnergyStart.BuildMenu(builder);
            DailyRewardStart.BuildMenu(builder);
            StoreStart.BuildMenu(builder);
            MissionsStart.BuildMenu(builder);
            HomeStart.BuildMenu(builder);
        }

        private static void BuildRoundScene(SceneBuilder builder, string sceneName)
        {
            RoundStart.BuildRound(builder, sceneName);
            SwarmStart.BuildRound(builder, sceneName);
            ShootStart.BuildRound(builder, sceneName);
            BossStart.BuildRound(builder, sceneName);
        }
    }
}
