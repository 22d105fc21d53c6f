using System.Collections;
using Brarorix.Injectro.Core;
using NSubstitute;

namespace Brarorix.Concept.Common.TestHelpers
{
    public static class TestUtils
    {
        /// <summary>
        /// A substitute served by the contexts in place of the scene's bean of type T.
        /// </summary>
        public static T Mock<T>() where T : class
        {
            var mock = Substitute.For<T>();
            Mocks.Add<T>((IBean) mock);
            return mock;
        }

        public static IEnumerator WaitForEndFrames(int count)
        {
            for (var i = 0; i < count; i++)
                yield return null;
        }
    }
}
