/*
 * Abstract base for event types, with a constructor that does nothing.
 */
namespace Brarorix.Concept.Common
{
    public abstract class BaseEvent
    {
        protected BaseEvent()
        {
            
        }
    }
}
