/*
 * Home screen controller contract, told which way the news was switched.
 */
using Brarorix.Concept.Common.BaseUIClasses;

namespace Brarorix.Concept.Menu.Home
{
    public interface IHomeUIController : IUIController
    {
        void NewsSwitched(bool isLeft);
    }
}
