// Part of the plain stand-in of the Unity engine: UnityEngine.Object (names, destruction, lookup,
// DontDestroyOnLoad and Unity's null rules) and ScriptableObject. Instantiate is in Instantiate.cs.
using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public partial class Object
    {
        private static int lastId;
        private int instanceId;
        internal string objectName = "";
        internal bool destroyed;

        public Object() => instanceId = NextId();

        private static int NextId() => Interlocked.Increment(ref lastId);

        /// <summary>A component shares the name of its GameObject.</summary>
        public string name
        {
            get => this is Component c && (object)c.go != null ? c.go.objectName : objectName;
            set
            {
                if (this is Component c && (object)c.go != null) c.go.objectName = value;
                else objectName = value;
            }
        }

        internal static bool Alive(Object o) => (object)o != null && !o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aDead = !Alive(a), bDead = !Alive(b);
            if (aDead || bDead) return aDead && bDead;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => Alive(o);

        /// <summary>
        /// Equality here is by reference only, so a destroyed object is not Equals(null), unlike
        /// Unity, whose Equals also treats a destroyed object as equal to null.
        /// </summary>
        public override bool Equals(object other) => ReferenceEquals(this, other);

        public override int GetHashCode() => instanceId;

        public override string ToString() => destroyed ? "null" : name + " (" + GetType().FullName + ")";

        /// <summary>
        /// Destruction happens at once in this stub, unlike Unity, which delays it until after the
        /// current Update loop.
        /// </summary>
        public static void Destroy(Object obj) => DestroyNow(obj, true);

        internal static void DestroyNow(Object obj, bool messages)
        {
            if (!Alive(obj)) return;
            switch (obj)
            {
                case GameObject g:
                    g.DestroyHierarchy(messages);
                    break;
                case Transform _:
                    Debug.LogError("Destroying the Transform component of a GameObject is not allowed; destroy the GameObject instead.");
                    break;
                case Component c:
                    if ((object)c.go != null) c.go.RemoveComponent(c, messages);
                    else c.destroyed = true;
                    break;
                default:
                    obj.destroyed = true;
                    if (obj is ScriptableObject so) ScriptableObject.live.Remove(so);
                    break;
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            var all = FindAll(typeof(T), true);
            return all.Count > 0 ? (T)all[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var all = FindAll(typeof(T), false);
            var result = new T[all.Count];
            for (var i = 0; i < result.Length; i++) result[i] = (T)all[i];
            return result;
        }

        /// <summary>Live objects of the type: GameObjects active in hierarchy and their components, and ScriptableObjects.</summary>
        private static List<Object> FindAll(Type type, bool firstOnly)
        {
            var found = new List<Object>();
            foreach (var go in GameObject.live)
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (var c in go.components)
                    if (type.IsInstanceOfType(c)) found.Add(c);
                if (firstOnly && found.Count > 0) return found;
            }
            foreach (var so in ScriptableObject.live)
                if (type.IsInstanceOfType(so)) found.Add(so);
            return found;
        }

        /// <summary>Moves the object's root (with its hierarchy) to the scene "DontDestroyOnLoad".</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.go;
            if (!Alive(go)) return;
            // Any object in a hierarchy moves its whole root here, unlike Unity, which logs a
            // warning and does nothing when the object is not at the root.
            go.transform.root.gameObject.sceneData = SceneManager.kept;
        }
    }

    public class ScriptableObject : Object
    {
        internal static readonly List<ScriptableObject> live = new List<ScriptableObject>();

        public ScriptableObject() => live.Add(this);

        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type) => (ScriptableObject)Activator.CreateInstance(type, true);
    }
}
