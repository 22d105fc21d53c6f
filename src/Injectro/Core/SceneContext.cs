using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Brarorix.Injectro.Core
{
    /// <summary>
    /// The beans kept across scenes by DontDestroyOnLoad. Each scene context falls back to it.
    /// </summary>
    public class GlobalContext : InjectroContext
    {
        public const string SceneName = "DontDestroyOnLoad";
        private readonly HashSet<Component> resolved = new HashSet<Component>();

        public static GlobalContext Instance { get; private set; }

        private GlobalContext() : base(null)
        {
        }

        /// <summary>
        /// Resolves the kept components that no earlier call resolved.
        /// </summary>
        public static GlobalContext Refresh(IEnumerable<GameObject> keptRoots)
        {
            Instance ??= new GlobalContext();
            var fresh = ComponentsOf(keptRoots).Where(component => Instance.resolved.Add(component)).ToList();
            Instance.Resolve(fresh);
            return Instance;
        }

        public static void Drop()
        {
            Instance = null;
        }
    }

    /// <summary>
    /// The context of the loaded scene.
    /// </summary>
    public class SceneContext : InjectroContext
    {
        public static SceneContext Instance { get; private set; }

        public Scene Scene { get; }

        private SceneContext(Scene scene, InjectroContext parent) : base(parent)
        {
            Scene = scene;
        }

        /// <summary>
        /// Resolves the global context with the kept objects, then the scene's own objects.
        /// </summary>
        public static SceneContext Resolve(Scene scene, IEnumerable<GameObject> keptRoots)
        {
            var global = GlobalContext.Refresh(keptRoots);
            Instance = new SceneContext(scene, global);
            Instance.Resolve(ComponentsOf(scene.GetRootGameObjects()));
            return Instance;
        }
    }
}
