// Part of the plain stand-in of the Unity engine: UnityEngine.GameObject (components, activation,
// tags, layers, scenes and Find).
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        /// <summary>Every live GameObject, in creation order.</summary>
        internal static readonly List<GameObject> live = new List<GameObject>();

        internal readonly List<Component> components = new List<Component>();
        internal Transform transformField;
        internal bool active = true;
        internal bool dying;
        /// <summary>The scene of a root object; a child belongs to its root's scene.</summary>
        internal SceneData sceneData;

        public GameObject(string name) : this(name, false)
        {
            SetTransform(new Transform());
            sceneData = SceneManager.active;
            live.Add(this);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (var type in components) AddComponent(type);
        }

        /// <summary>A bare object: no transform, not registered (Instantiate builds clones this way).</summary>
        internal GameObject(string name, bool unused) => objectName = name;

        public Transform transform => transformField;
        public GameObject gameObject => this;
        /// <summary>
        /// Any int is stored here, while Unity accepts only layers 0 to 31 and reports an error for
        /// others.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// Any string is stored here, with none of Unity's checks against the defined tags.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool activeSelf => active;

        public bool activeInHierarchy
        {
            get
            {
                for (var g = this; (object)g != null; g = g.transformField.parentField?.go)
                    if (!g.active || g.destroyed) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            // On a destroyed object this stub returns quietly, where Unity throws a
            // MissingReferenceException.
            if (active == value || destroyed) return;
            active = value;
            Lifecycle.RefreshTree(transformField);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (type == null || type.IsAbstract || !typeof(Component).IsAssignableFrom(type))
            { Debug.LogError("AddComponent: " + type + " is not a concrete Component type."); return null; }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type.IsInstanceOfType(transformField)) return transformField;
                var t = (Transform)Activator.CreateInstance(type, true);
                SetTransform(t);
                return t;
            }
            AddRequired(type);
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            Lifecycle.Refresh(c);
            return c;
        }

        /// <summary>Adds the components that a [RequireComponent] on the type names (any Type-valued member of the attribute).</summary>
        private void AddRequired(Type type)
        {
            foreach (var attribute in type.GetCustomAttributes(true))
            {
                var at = attribute.GetType();
                if (at.Name != "RequireComponentAttribute" && at.Name != "RequireComponent") continue;
                var required = new List<Type>();
                foreach (var f in at.GetFields()) if (f.FieldType == typeof(Type)) required.Add((Type)f.GetValue(attribute));
                foreach (var p in at.GetProperties()) if (p.PropertyType == typeof(Type) && p.GetIndexParameters().Length == 0) required.Add((Type)p.GetValue(attribute));
                foreach (var r in required)
                    if (r != null && r != type && GetComponent(r) == null) AddComponent(r);
            }
        }

        /// <summary>Puts a transform in place, handing it the old one's place, values and children.</summary>
        internal void SetTransform(Transform t)
        {
            var old = transformField;
            t.go = this;
            transformField = t;
            if ((object)old == null) { components.Insert(0, t); return; }
            t.CopyFrom(old);
            t.parentField = old.parentField;
            if ((object)old.parentField != null)
                old.parentField.children[old.parentField.children.IndexOf(old)] = t;
            t.children.AddRange(old.children);
            foreach (var child in t.children) child.parentField = t;
            old.children.Clear();
            old.destroyed = true;
            components[components.IndexOf(old)] = t;
        }

        internal void RemoveComponent(Component c, bool messages)
        {
            if (messages) Lifecycle.Teardown(c);
            c.destroyed = true;
            components.Remove(c);
        }

        internal void DestroyHierarchy(bool messages)
        {
            if (destroyed || dying) return;
            var all = new List<GameObject>();
            Collect(transformField, all);
            foreach (var g in all) g.dying = true;
            if (messages)
                foreach (var g in all)
                    foreach (var c in g.components.ToArray())
                        Lifecycle.Teardown(c);
            foreach (var g in all)
            {
                foreach (var c in g.components) c.destroyed = true;
                g.destroyed = true;
                live.Remove(g);
            }
            transformField.parentField?.children.Remove(transformField);
        }

        private static void Collect(Transform t, List<GameObject> into)
        {
            into.Add(t.go);
            foreach (var child in t.children) Collect(child, into);
        }

        /// <summary>
        /// Components are still found on a destroyed object, since this stub keeps its list,
        /// whereas Unity throws a MissingReferenceException there.
        /// </summary>
        public T GetComponent<T>()
        {
            foreach (var c in components)
                if (c is T t) return t;
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in components)
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in components)
                if (c is T t) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            CollectInChildren(transformField, list, includeInactive, activeInHierarchy, true);
            return list.Count > 0 ? list[0] : default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            CollectInChildren(transformField, list, includeInactive, activeInHierarchy, false);
            return list.ToArray();
        }

        private static bool CollectInChildren<T>(Transform t, List<T> list, bool includeInactive, bool isActive, bool firstOnly)
        {
            if (!includeInactive && !isActive) return false;
            foreach (var c in t.go.components)
                if (c is T x)
                {
                    list.Add(x);
                    if (firstOnly) return true;
                }
            foreach (var child in t.children)
                if (CollectInChildren(child, list, includeInactive, isActive && child.go.active, firstOnly)) return true;
            return false;
        }

        /// <summary>An active object by name; a name with '/' is a path (a leading '/' means a root).</summary>
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            var rooted = name[0] == '/';
            var path = rooted ? name.Substring(1) : name;
            var slash = path.IndexOf('/');
            var first = slash < 0 ? path : path.Substring(0, slash);
            foreach (var go in live.ToArray())
            {
                if (go.objectName != first || !go.activeInHierarchy) continue;
                if (rooted && (object)go.transformField.parentField != null) continue;
                var t = slash < 0 ? go.transformField : go.transformField.Find(path.Substring(slash + 1));
                if ((object)t != null && t.go.activeInHierarchy) return t.go;
            }
            return null;
        }
    }
}
