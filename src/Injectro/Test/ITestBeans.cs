/*
 * Bean interfaces for tests. ITestBean is also IPostResolved, so a context calls its PostResolved
 * after injection.
 */
using Brarorix.Injectro.Core;

namespace Brarorix.Injectro.Test
{
    public interface ITestBean : IBean, IPostResolved
    {
        string DoWork();
        string DoWork2();
    }

    public interface ITestBeanTwo : IBean
    {
        string DoWorkForTwo();
    }

    public interface ISlaveBean : IBean
    {
        string DoWork();
    }

    public interface IProtoOne : IBean
    {
    }
}
