/*
 * Contract for a bean that opens and closes a UI panel given its view.
 */
using Brarorix.Concept.Common.BaseUIClasses;
using Brarorix.Injectro.Core;

namespace Brarorix.Concept.Round.UIPanel
{
    public interface IPanelManager : IBean
    {
        void OpenPanel(IView view);
        void ClosePanel(IView view);
    }
}
