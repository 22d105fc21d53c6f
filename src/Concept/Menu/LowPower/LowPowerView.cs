using Brarorix.Injectro.Core;
using Brarorix.Concept.Common.BaseUIClasses;

namespace Brarorix.Concept.Menu.LowPower
{
    /// <summary>
    /// Popup telling that the equipped weapons are too weak for the round; its text is set on the
    /// object, and its button calls Close.
    /// </summary>
    public class LowPowerView : BaseView, ILowPowerView, IBean
    {
        public override IUIController GetCurrentController()
        {
            return null;
        }

        public override ViewType GetViewType()
        {
            return ViewType.PopUp;
        }
    }
}
