/*
 * A pop-up view with no controller that reports IsOverlapFocus as false.
 */
using Brarorix.Injectro.Core;
using Brarorix.Concept.Common.BaseUIClasses;

namespace Brarorix.Concept.Menu.Empty {

    public class EmptyView : BaseView, IEmptyView, IBean {

        public override IUIController GetCurrentController() {
            return null;
        }

        public override ViewType GetViewType() {
            return ViewType.PopUp;
        }

        public override bool IsOverlapFocus() {
            return false;
        }
    }    
}
