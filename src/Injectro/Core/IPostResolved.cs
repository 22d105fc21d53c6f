namespace Brarorix.Injectro.Core
{
    /// <summary>
    /// Called once the context has filled the [Inject] fields of its scene, after the beans named by
    /// the component's [PostResolveDependency].
    /// </summary>
    public interface IPostResolved
    {
        void PostResolved();
    }
}
