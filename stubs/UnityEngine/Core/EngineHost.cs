// Part of the plain stand-in of the Unity engine: the player loop. EngineHost is the stand-in's own entry
// (the host program and the tests call it); Lifecycle sends the Unity messages found by reflection; Time.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        public const float FrameTime = 0.02f;

        /// <summary>Reset, then the [RuntimeInitializeOnLoadMethod] methods of the loaded assemblies, then one frame.</summary>
        public static void Start()
        {
            Reset();
            foreach (var method in InitializeMethods()) Lifecycle.Safe(() => method.Invoke(null, null));
            Frame();
        }

        private static IEnumerable<MethodInfo> InitializeMethods()
        {
            var own = typeof(EngineHost).Assembly;
            var ownName = own.GetName().Name;
            var assemblies = new List<Assembly> { own };
            foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
                if (a != own && !a.IsDynamic && a.GetReferencedAssemblies().Any(r => r.Name == ownName))
                    assemblies.Add(a);
            var found = new List<MethodInfo>();
            foreach (var assembly in assemblies)
            {
                Type[] types;
                try { types = assembly.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                foreach (var type in types.OrderBy(t => t.FullName, StringComparer.Ordinal))
                    foreach (var m in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute), false) && m.GetParameters().Length == 0 && !m.ContainsGenericParameters)
                            found.Add(m);
            }
            return found;
        }

        /// <summary>A restart: every object is gone (no messages), scenes, time, input and quit state are cleared, PlayerPrefs reloaded from its file.</summary>
        public static void Reset()
        {
            foreach (var go in GameObject.live)
            {
                foreach (var c in go.components) c.destroyed = true;
                go.destroyed = true;
            }
            GameObject.live.Clear();
            foreach (var so in ScriptableObject.live) so.destroyed = true;
            ScriptableObject.live.Clear();
            SceneManager.Reset();
            Time.Reset();
            PlayerPrefs.Reload();
            Application.quitRequested = false;
            Application.lastOpenedURL = null;
        }

        public static void RunFrames(int n)
        {
            for (var i = 0; i < n; i++) Frame();
        }

        /// <summary>Runs ceil(seconds / FrameTime) frames.</summary>
        public static void RunSeconds(float seconds) => RunFrames((int)Math.Ceiling(seconds / (double)FrameTime - 1e-4));

        /// <summary>
        /// Unity's frame length follows real time, and it runs FixedUpdate zero or more times per
        /// frame to keep pace with fixedDeltaTime. This stub instead steps exactly FrameTime per
        /// frame and runs FixedUpdate once per frame whenever timeScale is above zero, whatever
        /// fixedDeltaTime is.
        /// </summary>
        public static void Frame()
        {
            SceneManager.ProcessPending();
            for (var pass = 0; pass < 100; pass++)
            {
                var fresh = false;
                foreach (var c in Live())
                    if (!c.started && c.onEnabled && !c.destroyed)
                    {
                        fresh = c.started = true;
                        Lifecycle.Call(c, Lifecycle.Of(c).Start);
                    }
                if (!fresh) break;
            }
            if (Time.timeScale > 0f)
            {
                Time.deltaTime = Time.fixedDeltaTime;
                Run(m => m.FixedUpdate, false);
            }
            Time.deltaTime = FrameTime * Time.timeScale;
            Run(m => m.Update, false);
            Run(m => m.OnAnimatorMove, true);
            Run(m => m.LateUpdate, false);
            Time.Advance(FrameTime);
        }

        /// <summary>A snapshot of the live MonoBehaviours.</summary>
        private static List<MonoBehaviour> Live()
        {
            var list = new List<MonoBehaviour>();
            foreach (var go in GameObject.live)
                foreach (var c in go.components)
                    if (c is MonoBehaviour m) list.Add(m);
            return list;
        }

        private static void Run(Func<Lifecycle.Messages, MethodInfo> message, bool needsAnimator)
        {
            foreach (var c in Live())
            {
                var method = message(Lifecycle.Of(c));
                if (method == null || c.destroyed || !c.started || !c.onEnabled) continue;
                if (needsAnimator)
                {
                    var animator = c.go.GetComponent<Animator>();
                    if (animator == null || !animator.enabled) continue;
                }
                Lifecycle.Call(c, method);
            }
        }
    }

    /// <summary>Sends Awake, OnEnable, OnDisable and OnDestroy as objects come, change and go.</summary>
    internal static class Lifecycle
    {
        internal sealed class Messages
        {
            internal MethodInfo Awake, OnEnable, OnDisable, Start, FixedUpdate, Update, LateUpdate, OnAnimatorMove, OnDestroy;
        }

        private static readonly Dictionary<Type, Messages> cache = new Dictionary<Type, Messages>();
        private static readonly Messages none = new Messages();

        /// <summary>The messages of a MonoBehaviour type: parameterless methods of any visibility, in the class or a base class.</summary>
        internal static Messages Of(Component c)
        {
            if (!(c is MonoBehaviour)) return none;
            var type = c.GetType();
            lock (cache)
            {
                if (cache.TryGetValue(type, out var m)) return m;
                return cache[type] = new Messages
                {
                    Awake = Find(type, "Awake"), OnEnable = Find(type, "OnEnable"), OnDisable = Find(type, "OnDisable"),
                    Start = Find(type, "Start"), FixedUpdate = Find(type, "FixedUpdate"), Update = Find(type, "Update"),
                    LateUpdate = Find(type, "LateUpdate"), OnAnimatorMove = Find(type, "OnAnimatorMove"), OnDestroy = Find(type, "OnDestroy")
                };
            }
        }

        private static MethodInfo Find(Type type, string name)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                var m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null && !m.IsAbstract && !m.ContainsGenericParameters) return m;
            }
            return null;
        }

        internal static void Call(Component c, MethodInfo method)
        {
            if (method != null) Safe(() => method.Invoke(c, null));
        }

        /// <summary>Runs the action; an exception (a message's, unwrapped) is logged and the caller goes on, as in Unity.</summary>
        internal static void Safe(Action action)
        {
            try { action(); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
        }

        /// <summary>Brings the component's messages up to date with its object's activity and its enabled flag.</summary>
        internal static void Refresh(Component c)
        {
            var go = c.go;
            if (c.destroyed || c.tornDown || (object)go == null || go.destroyed || go.dying) return;
            var active = go.activeInHierarchy;
            if (active && !c.awoken)
            {
                c.awoken = true;
                Call(c, Of(c).Awake);
                if (c.destroyed || c.tornDown) return;
                active = go.activeInHierarchy;
            }
            var wanted = active && (!(c is Behaviour b) || b.enabledField);
            if (wanted == c.onEnabled) return;
            c.onEnabled = wanted;
            Call(c, wanted ? Of(c).OnEnable : Of(c).OnDisable);
        }

        internal static void RefreshTree(Transform t)
        {
            foreach (var c in t.go.components.ToArray()) Refresh(c);
            foreach (var child in t.children.ToArray()) RefreshTree(child);
        }

        /// <summary>OnDisable (if enabled) and OnDestroy (if awoken), once.</summary>
        internal static void Teardown(Component c)
        {
            if (c.tornDown || c.destroyed) return;
            c.tornDown = true;
            if (c.onEnabled) Call(c, Of(c).OnDisable);
            c.onEnabled = false;
            if (c.awoken) Call(c, Of(c).OnDestroy);
        }
    }

    public static class Time
    {
        internal static double now;

        public static float time => (float)now;
        /// <summary>
        /// In Update this stub's deltaTime is always FrameTime times timeScale, never a measured
        /// frame time as in Unity.
        /// </summary>
        public static float deltaTime { get; internal set; } = EngineHost.FrameTime;
        /// <summary>
        /// Setting this here changes only the deltaTime seen in FixedUpdate, not how often
        /// FixedUpdate runs, unlike Unity.
        /// </summary>
        public static float fixedDeltaTime { get; set; } = EngineHost.FrameTime;
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;

        internal static void Advance(float frame)
        {
            now += frame * timeScale;
            frameCount++;
        }

        internal static void Reset()
        {
            now = 0;
            frameCount = 0;
            timeScale = 1f;
            deltaTime = fixedDeltaTime = EngineHost.FrameTime;
        }
    }
}
