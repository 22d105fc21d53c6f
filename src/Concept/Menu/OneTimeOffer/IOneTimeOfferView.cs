/*
 * View contract for the one-time offer, opened for a given weapon id.
 */
using Brarorix.Concept.Common.BaseUIClasses;

namespace Brarorix.Concept.Menu.OneTimeOffer
{
    public interface IOneTimeOfferView : IView
    {
        void OpenForWeapon(int weaponID);
    }
}
