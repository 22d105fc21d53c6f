namespace Brarorix.Injectro.Core
{
    /// <summary>
    /// Marks a component that a context serves to the [Inject] fields of the others.
    /// </summary>
    public interface IBean
    {
    }
}
