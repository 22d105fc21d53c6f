/*
 * Controller contract for the purchase screen. It is set up after injection resolves, and it
 * reacts to the three tab buttons and to a purchase chosen by id.
 */
using Brarorix.Concept.Common.BaseUIClasses;
using Brarorix.Injectro.Core;

namespace Brarorix.Concept.Menu.IAP
{
    public interface IIAPUIController : IUIController, IPostResolved
    {
        void CreditsButtonClicked();
        void GemsButtonClicked();
        void PackagesButtonClicked();
        void IAPWithIdClicked(string id);
    }
}
