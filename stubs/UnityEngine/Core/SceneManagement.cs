// Part of the plain stand-in of the Unity engine: UnityEngine.SceneManagement (Scene, SceneManager,
// LoadSceneMode) and the UnityAction delegates of UnityEngine.Events (one and two arguments).
// Scenes hold no content: the game's own start code creates each scene's objects from sceneLoaded.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}

namespace UnityEngine.SceneManagement
{
    internal sealed class SceneData
    {
        internal readonly string name;

        internal SceneData(string name) => this.name = name;
    }

    public struct Scene : IEquatable<Scene>
    {
        internal readonly SceneData data;

        internal Scene(SceneData data) => this.data = data;

        public string name => data?.name;

        /// <summary>Every root GameObject of the scene, active or not, in creation order.</summary>
        public GameObject[] GetRootGameObjects()
        {
            var roots = new List<GameObject>();
            if (data != null)
                foreach (var go in GameObject.live)
                    if ((object)go.transformField.parentField == null && go.sceneData == data) roots.Add(go);
            return roots.ToArray();
        }

        public bool Equals(Scene other) => data == other.data;
        public override bool Equals(object obj) => obj is Scene s && Equals(s);
        public override int GetHashCode() => data?.GetHashCode() ?? 0;
        public override string ToString() => name;
    }

    public enum LoadSceneMode
    {
        Single
    }

    public static class SceneManager
    {
        internal static SceneData active = new SceneData("");
        internal static SceneData kept = new SceneData("DontDestroyOnLoad");
        private static readonly List<SceneData> loaded = new List<SceneData> { active };
        private static readonly List<KeyValuePair<string, LoadSceneMode>> pending = new List<KeyValuePair<string, LoadSceneMode>>();

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);

        /// <summary>Carried out at the start of the next frame.</summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode) =>
            pending.Add(new KeyValuePair<string, LoadSceneMode>(sceneName, mode));

        public static Scene GetActiveScene() => new Scene(active);

        internal static void Reset()
        {
            sceneLoaded = null;
            sceneUnloaded = null;
            pending.Clear();
            loaded.Clear();
            active = new SceneData("");
            kept = new SceneData("DontDestroyOnLoad");
            loaded.Add(active);
        }

        /// <summary>Carries out the loads asked before this frame; loads asked by their handlers wait for the next one.</summary>
        internal static void ProcessPending()
        {
            var requests = pending.ToArray();
            pending.Clear();
            foreach (var request in requests)
            {
                var scene = new SceneData(request.Key);
                if (request.Value == LoadSceneMode.Single)
                {
                    foreach (var go in GameObject.live.ToArray())
                        if ((object)go.transformField.parentField == null && go.sceneData != kept)
                            Object.DestroyNow(go, true);
                    var unloaded = loaded.ToArray();
                    loaded.Clear();
                    foreach (var old in unloaded) Lifecycle.Safe(() => sceneUnloaded?.Invoke(new Scene(old)));
                    active = scene;
                }
                loaded.Add(scene);
                var handlers = sceneLoaded;
                if (handlers == null) continue;
                foreach (UnityAction<Scene, LoadSceneMode> handler in handlers.GetInvocationList())
                    Lifecycle.Safe(() => handler(new Scene(scene), request.Value));
            }
        }
    }
}
