using Brarorix.Concept.Common;
using Brarorix.Concept.Common.BaseUIClasses;

namespace Brarorix.Concept.Menu.Options
{
    public interface IOptionsUIController : IUIController, IEventController<OptionsChengedEvent>
    {
    }
}
