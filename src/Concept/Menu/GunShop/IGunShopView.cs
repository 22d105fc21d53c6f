/*
 * View contract for the gun shop, opening it focused on one weapon id.
 */
using Brarorix.Concept.Common.BaseUIClasses;

namespace Brarorix.Concept.Menu.GunShop
{
    public interface IGunShopView : IView
    {
        void OpenOnWeapon(int weaponId);
    }
}
