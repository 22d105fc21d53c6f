using System;
using System.Collections.Generic;

namespace Brarorix.Injectro.Core
{
    /// <summary>
    /// Beans that a test puts in place of the scene's own: a mock added for T is served for T.
    /// </summary>
    public static class Mocks
    {
        private static readonly Dictionary<Type, IBean> mocks = new Dictionary<Type, IBean>();

        public static void Add<T>(IBean mock)
        {
            mocks[typeof(T)] = mock;
        }

        public static void Clear()
        {
            mocks.Clear();
        }

        internal static bool Any => mocks.Count > 0;

        internal static IBean Find(Type type)
        {
            if (mocks.TryGetValue(type, out var mock))
                return mock;
            foreach (var pair in mocks)
                if (type.IsInstanceOfType(pair.Value))
                    return pair.Value;
            return null;
        }
    }
}
