/*
 * View interface with no members beyond IView.
 */
using Brarorix.Concept.Common.BaseUIClasses;

namespace Brarorix.Concept.Menu.Empty {

    public interface IEmptyView : IView {
    }
}
