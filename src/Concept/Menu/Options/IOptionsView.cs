/*
 * Marker view contract for the options popup, adding no members.
 */
using Brarorix.Concept.Common.BaseUIClasses;

namespace Brarorix.Concept.Menu.Options
{
    public interface IOptionsView : IView
    {
    }
}
