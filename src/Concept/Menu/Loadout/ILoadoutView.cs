/*
 * Marker view contract for the loadout screen, adding no members to IView.
 */
using Brarorix.Concept.Common.BaseUIClasses;

namespace Brarorix.Concept.Menu.Loadout
{
    public interface ILoadoutView : IView
    {
    }
}
