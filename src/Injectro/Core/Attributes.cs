using System;

namespace Brarorix.Injectro.Core
{
    /// <summary>
    /// A field (of any visibility) that the context fills: a bean, an array of beans or the context.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class InjectAttribute : Attribute
    {
    }

    /// <summary>
    /// A bean of which a scene holds one instance.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class SingletonAttribute : Attribute
    {
    }

    /// <summary>
    /// The bean types whose PostResolved must run before this component's.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class PostResolveDependencyAttribute : Attribute
    {
        public readonly Type[] Dependencies;

        public PostResolveDependencyAttribute(params Type[] dependencies)
        {
            Dependencies = dependencies ?? new Type[0];
        }
    }
}
