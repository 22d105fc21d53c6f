/*
 * Declares a pair of callbacks for focus gained and focus lost.
 */
namespace Brarorix.Concept.Common.BaseUIClasses
{
    public interface IFocusHandler
    {
        void OnFocus();

        void OnFocusLost();
    }
}
