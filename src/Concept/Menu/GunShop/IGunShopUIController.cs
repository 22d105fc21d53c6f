/*
 * Controller contract for the gun shop, taking a purchase as currency, price and weapon id.
 */
using Brarorix.Concept.Common.BaseUIClasses;
using Brarorix.Concept.Global.Goods;

namespace Brarorix.Concept.Menu.GunShop
{
    public interface IGunShopUIController : IUIController
    {
        void BuyGun(GoodsType currency, int price, int weaponId);
    }
}
