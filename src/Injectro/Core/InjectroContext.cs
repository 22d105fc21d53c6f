/*
 * Registers the IBean components of a set of GameObjects, fills the [Inject] fields of all their
 * components by reflection, then calls PostResolved with declared dependencies first. Lookups try
 * Mocks, then this context's beans in registration order, then the parent chain. A LossWatcher on
 * each bean's GameObject calls BeanLost when that object is destroyed; BeanLost removes the
 * object's beans and tells the remaining IKnowALoss beans.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Brarorix.Injectro.Core
{
    /// <summary>
    /// Holds the beans of a set of GameObjects, fills the [Inject] fields of their components and
    /// calls PostResolved in dependency order. A context with a parent falls back to it.
    /// </summary>
    public class InjectroContext
    {
        /// <summary>
        /// DeclaredOnly pairs with the BaseType walk in Inject, so each field of the hierarchy is
        /// visited once, private ones included.
        /// </summary>
        private const BindingFlags FieldFlags =
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        protected readonly List<IBean> beans = new List<IBean>();
        protected readonly InjectroContext parent;

        protected InjectroContext(InjectroContext parent)
        {
            this.parent = parent;
        }

        public T GetBean<T>() where T : class
        {
            return (T) FindBean(typeof(T));
        }

        public bool IsTest()
        {
            return Mocks.Any;
        }

        protected object FindBean(Type type)
        {
            var mock = Mocks.Find(type);
            if (mock != null)
                return mock;
            // The first match in registration order wins. The Object cast uses Unity's null check,
            // so a destroyed component is passed over even before BeanLost drops it.
            foreach (var bean in beans)
                if (type.IsInstanceOfType(bean) && (bean as Object) != null)
                    return bean;
            return parent?.FindBean(type);
        }

        protected IEnumerable<IBean> AllBeans(Type type)
        {
            var own = beans.Where(bean => type.IsInstanceOfType(bean) && (bean as Object) != null);
            return parent == null ? own : own.Concat(parent.AllBeans(type)).Distinct();
        }

        /// <summary>
        /// Takes the beans of the components, then injects and post-resolves them all.
        /// </summary>
        protected void Resolve(List<Component> components)
        {
            // All beans are registered before any injection, so a component can receive a bean
            // listed after it. A bean already held is skipped.
            foreach (var component in components)
            {
                if (component is IBean bean && !beans.Contains(bean))
                {
                    beans.Add(bean);
                    var watcher = component.gameObject.GetComponent<LossWatcher>()
                                  ?? component.gameObject.AddComponent<LossWatcher>();
                    watcher.Contexts.Add(this);
                }
            }
            foreach (var component in components)
                Inject(component);
            // done is shared across the whole pass, so each PostResolved runs once even when
            // several components depend on it.
            var done = new HashSet<Component>();
            foreach (var component in components)
                PostResolve(component, components, done);
        }

        private void Inject(Component component)
        {
            for (var type = component.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
            {
                foreach (var field in type.GetFields(FieldFlags))
                {
                    if (!field.IsDefined(typeof(InjectAttribute), true))
                        continue;
                    object value;
                    if (field.FieldType == typeof(InjectroContext) || field.FieldType.IsSubclassOf(typeof(InjectroContext)))
                        value = this;
                    else if (field.FieldType.IsArray)
                    {
                        var elementType = field.FieldType.GetElementType();
                        var found = AllBeans(elementType).ToArray();
                        var array = Array.CreateInstance(elementType, found.Length);
                        // The copy is needed because the IBean[] from ToArray could not be stored
                        // in a field typed, say, ITestBean[].
                        Array.Copy(found, array, found.Length);
                        value = array;
                    }
                    else
                        value = FindBean(field.FieldType);
                    if (value == null)
                        Debug.LogWarning("Injectro: no bean of " + field.FieldType.Name + " for " + type.Name + "." + field.Name);
                    field.SetValue(component, value);
                }
            }
        }

        private static void PostResolve(Component component, List<Component> components, HashSet<Component> done)
        {
            // done.Add fails for a component already handled or in progress, which also ends a
            // cycle: if A and B name each other and A comes first, B.PostResolved runs before A's.
            if (!(component is IPostResolved postResolved) || !done.Add(component))
                return;
            var dependency = (PostResolveDependencyAttribute) Attribute.GetCustomAttribute(
                component.GetType(), typeof(PostResolveDependencyAttribute), true);
            if (dependency != null)
                foreach (var type in dependency.Dependencies)
                    foreach (var other in components)
                        if (type.IsInstanceOfType(other))
                            PostResolve(other, components, done);
            postResolved.PostResolved();
        }

        internal void BeanLost(GameObject lostGameObject)
        {
            // Only Component beans can match. ToList lets the loop remove from beans. With two
            // lost beans, each remaining listener is told twice, once per bean.
            var lost = beans.Where(bean => (bean as Component)?.gameObject == lostGameObject).ToList();
            foreach (var bean in lost)
            {
                beans.Remove(bean);
                foreach (var listener in beans.OfType<IKnowALoss>().ToList())
                    if ((listener as Object) != null)
                        listener.KnowALoss(lostGameObject, bean);
            }
        }

        /// <summary>
        /// Inactive children are included. LossWatchers and Transforms are left out, so they are
        /// neither injected nor registered.
        /// </summary>
        protected static List<Component> ComponentsOf(IEnumerable<GameObject> roots)
        {
            var components = new List<Component>();
            foreach (var root in roots)
                components.AddRange(root.GetComponentsInChildren<Component>(true)
                    .Where(component => !(component is LossWatcher) && !(component is Transform)));
            return components;
        }
    }

    /// <summary>
    /// Tells the contexts of a bean's GameObject when it is destroyed.
    /// </summary>
    internal class LossWatcher : MonoBehaviour
    {
        /// <summary>
        /// Resolve adds a context once per new bean on the object, so one context may appear here
        /// more than once; the later calls then find nothing left.
        /// </summary>
        internal readonly List<InjectroContext> Contexts = new List<InjectroContext>();

        private void OnDestroy()
        {
            foreach (var context in Contexts)
                context.BeanLost(gameObject);
        }
    }
}
