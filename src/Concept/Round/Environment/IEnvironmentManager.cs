using Brarorix.Concept.Round.Swarm;
using Brarorix.Injectro.Core;

namespace Brarorix.Concept.Round.Environment
{
    public interface IEnvironmentManager : IBean, IHitTransmitter
    {
        /// <summary>
        /// Collects the objects of the location's LocationContent.
        /// </summary>
        void InitEnvironmentObjects();
    }
}
