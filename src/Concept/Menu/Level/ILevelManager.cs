/*
 * Experience bean contract whose only operation adds experience points.
 */
using Brarorix.Injectro.Core;

namespace Brarorix.Concept.Menu.Level
{
    public interface ILevelManager : IBean
    {
        void AddExp(int exp);
    }
}
