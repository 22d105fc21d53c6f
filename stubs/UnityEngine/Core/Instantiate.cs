// Part of the plain stand-in of the Unity engine: Object.Instantiate. A GameObject is cloned with its
// children and components; every field of each component is copied (arrays, List/Dictionary/HashSet/Queue
// and the project's [Serializable] classes and structs deeply), and references to objects of the source
// hierarchy are pointed at their counterparts in the clone. Delegate fields are not copied (Unity does not
// serialize them).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public partial class Object
    {
        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent);

        private static Object Clone(Object original, Transform parent)
        {
            if (!Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var cloner = new Cloner();
            var source = original as GameObject ?? (original as Component)?.go;
            if ((object)source == null)
            {
                var copy = (Object)original.MemberwiseClone();
                copy.instanceId = NextId();
                cloner.CopyFields(original, copy);
                copy.objectName = original.objectName + " (Clone)";
                if (copy is ScriptableObject so) ScriptableObject.live.Add(so);
                return copy;
            }

            var clone = cloner.Build(source);
            cloner.CopyComponents();
            clone.objectName = source.objectName + " (Clone)";
            clone.sceneData = SceneManager.active;
            Transform st = source.transformField, t = clone.transformField;
            if (Alive(parent)) t.Attach(parent);
            else (t.localPosition, t.localRotation) = (st.position, st.rotation);
            GameObject.live.AddRange(cloner.objects);
            Lifecycle.RefreshTree(t);
            return original is Component c ? (Object)cloner.map[c] : clone;
        }

        private sealed class Cloner
        {
            internal readonly Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            internal readonly List<GameObject> objects = new List<GameObject>();
            private readonly List<Component> sources = new List<Component>();
            private static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
            private static readonly Dictionary<Type, bool> structHasReferences = new Dictionary<Type, bool>();

            /// <summary>Creates the clone hierarchy (objects, transforms, empty components) and the map.</summary>
            internal GameObject Build(GameObject source)
            {
                var g = new GameObject(source.objectName, false) { layer = source.layer, tag = source.tag, active = source.active };
                map[source] = g;
                objects.Add(g);
                foreach (var c in source.components)
                {
                    var k = (Component)Activator.CreateInstance(c.GetType(), true);
                    if (k is Transform kt) { kt.CopyFrom((Transform)c); g.SetTransform(kt); }
                    else
                    {
                        k.go = g;
                        g.components.Add(k);
                        if (k is Behaviour kb) kb.enabledField = ((Behaviour)c).enabledField;
                        sources.Add(c);
                    }
                    map[c] = k;
                }
                foreach (var child in source.transformField.children)
                    Build(child.go).transformField.Attach(g.transformField);
                return g;
            }

            internal void CopyComponents()
            {
                foreach (var c in sources) CopyFields(c, map[c]);
            }

            /// <summary>Copies the fields of the classes from the object's own type down to the stand-in's base classes.</summary>
            internal void CopyFields(object from, object to)
            {
                foreach (var f in Fields(from.GetType()))
                    f.SetValue(to, Copy(f.GetValue(from)));
            }

            /// <summary>
            /// Every instance field is taken, including private, readonly and auto-property backing
            /// fields. Unity copies only the fields it serializes (public or [SerializeField], not
            /// readonly) and leaves the rest at their initializer values.
            /// </summary>
            private static FieldInfo[] Fields(Type type)
            {
                lock (fieldCache)
                {
                    if (fieldCache.TryGetValue(type, out var cached)) return cached;
                    var list = new List<FieldInfo>();
                    for (var t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component)
                                       && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
                        foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            if (!typeof(Delegate).IsAssignableFrom(f.FieldType)) list.Add(f);
                    return fieldCache[type] = list.ToArray();
                }
            }

            private object Copy(object value)
            {
                if (value == null) return null;
                if (value is Object o) return map.TryGetValue(o, out var counterpart) ? counterpart : o;
                var type = value.GetType();
                if (type.IsPrimitive || type.IsEnum || value is string || value is Type || value is Delegate || value is MemberInfo) return value;
                if (type.IsValueType)
                {
                    if (!HasReferences(type)) return value;
                    foreach (var f in Fields(type)) f.SetValue(value, Copy(f.GetValue(value)));
                    return value;
                }
                if (map.TryGetValue(value, out var done)) return done;
                if (value is Array array)
                {
                    // A multidimensional array is shared with the source here. Unity does not
                    // serialize such arrays, so its clone keeps the field's initializer value.
                    if (array.Rank != 1) return value;
                    var result = Array.CreateInstance(type.GetElementType(), array.Length);
                    map[value] = result;
                    for (var i = 0; i < array.Length; i++) result.SetValue(Copy(array.GetValue(i)), i);
                    return result;
                }
                if (type.IsGenericType)
                {
                    var definition = type.GetGenericTypeDefinition();
                    // Unity does not serialize Dictionary, HashSet or Queue fields, so its clone
                    // keeps their initializer values, unlike this deep copy.
                    if (definition == typeof(Dictionary<,>))
                    {
                        var result = (IDictionary)Activator.CreateInstance(type);
                        map[value] = result;
                        foreach (DictionaryEntry e in (IDictionary)value) result[Copy(e.Key)] = Copy(e.Value);
                        return result;
                    }
                    if (definition == typeof(List<>) || definition == typeof(HashSet<>) || definition == typeof(Queue<>))
                    {
                        var items = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(type.GetGenericArguments()));
                        map[value] = items;
                        foreach (var item in (IEnumerable)value) items.Add(Copy(item));
                        if (definition == typeof(List<>)) return items;
                        return map[value] = Activator.CreateInstance(type, items);
                    }
                }
                if (type.IsDefined(typeof(SerializableAttribute), false) && !IsFramework(type.Assembly))
                {
                    var result = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                        ? Activator.CreateInstance(type, true)
                        : RuntimeHelpers.GetUninitializedObject(type);
                    // Through map, two fields pointing at one [Serializable] object still share a
                    // single copy here, whereas Unity's default serialization gives each field its
                    // own copy.
                    map[value] = result;
                    CopyFields(value, result);
                    return result;
                }
                // Any other object, such as a class without [Serializable], is shared by reference
                // with the source. Unity does not serialize such a field and leaves it at its
                // initializer value.
                return value;
            }

            private static bool IsFramework(Assembly assembly)
            {
                var n = assembly.GetName().Name ?? "";
                return n.StartsWith("System") || n.StartsWith("Microsoft") || n == "mscorlib" || n == "netstandard";
            }

            private static bool HasReferences(Type type)
            {
                lock (structHasReferences)
                    if (structHasReferences.TryGetValue(type, out var known)) return known;
                var has = false;
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    var ft = f.FieldType;
                    if (ft.IsPrimitive || ft.IsEnum || ft.IsPointer || ft == type || ft == typeof(string)) continue;
                    if (!ft.IsValueType || HasReferences(ft)) { has = true; break; }
                }
                lock (structHasReferences) structHasReferences[type] = has;
                return has;
            }
        }
    }
}
