using Brarorix.Concept.Common;
using Brarorix.Concept.Common.BaseUIClasses;

namespace Brarorix.Concept.Menu.Options
{
    public interface IOptionsUIController : IUIController, IEventController<OptionsChengedEvent>
    {
        bool IsAutoAttack();
        /// <summary>
        /// Saves the switched state and raises OptionsChengedEvent.
        /// </summary>
        void SwitchAutoAttack();
    }
}
