/*
 * Marker view contract for the low power screen, adding no members.
 */
using Brarorix.Concept.Common.BaseUIClasses;

namespace Brarorix.Concept.Menu.LowPower
{
    public interface ILowPowerView : IView
    {
    }
}
