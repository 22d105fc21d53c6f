/*
 * Bean interface for the energy count and its maximum, raising EnergyChangeEvent through
 * IEventController.
 */
using Brarorix.Concept.Common;
using Brarorix.Injectro.Core;

namespace Brarorix.Concept.Menu.Energy {

    public interface IEnergyManager : IBean, IEventController<EnergyChangeEvent> {

        int GetEnergyCount();
        int GetEnergyMaxCount();
        /// <param name="amount">Could be negative</param>
        void ChangeEnergy(int amount);
    }
}
