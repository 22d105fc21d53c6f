/*
 * Ally bean contract that adds no members beyond IBean.
 */
namespace Brarorix.Concept.Round.Ally
{
    using Injectro.Core;

    public interface IAllyManager : IBean
    {
    }
}
