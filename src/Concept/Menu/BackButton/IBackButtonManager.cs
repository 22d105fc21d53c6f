using Brarorix.Concept.Common.BaseUIClasses;
using Brarorix.Injectro.Core;

namespace Brarorix.Concept.Menu.BackButton
{
    public interface IBackButtonManager : IBean
    {
        /// <summary>
        /// The panel that the back button opens.
        /// </summary>
        void SetBackPanel(IView panel);
    }
}
