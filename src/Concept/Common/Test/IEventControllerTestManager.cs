/*
 * Declares a bean that acts as an event controller over TestEvent and adds RaiseEvents.
 */
using Brarorix.Injectro.Core;

namespace Brarorix.Concept.Common.Test
{
    public interface IEventControllerTestManager : IBean, IEventController<TestEvent>
    {
        void RaiseEvents();
    }
}
