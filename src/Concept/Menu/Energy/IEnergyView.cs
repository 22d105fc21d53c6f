/*
 * View interface with no members beyond IView.
 */
using Brarorix.Concept.Common.BaseUIClasses;

namespace Brarorix.Concept.Menu.Energy {

    public interface IEnergyView : IView {
    }
}
