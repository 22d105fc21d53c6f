/*
 * Event payload carrying the energy count and maximum at the moment of a change.
 */
using Brarorix.Concept.Common;

namespace Brarorix.Concept.Menu.Energy {
    public class EnergyChangeEvent : BaseEvent {
        public int EnergyCount;
        public int EnergyMaxCount;
    }
}
