using Brarorix.Concept.Common.BaseUIClasses;
using Brarorix.Concept.Global.Goods;
using Brarorix.Concept.Menu.YesOrNoDialog;
using Brarorix.Injectro.Core;

namespace Brarorix.Concept.Menu.GunShop
{
    /// <summary>
    /// Sells weapons: takes the price in its currency and adds the weapon to the bought ones, or
    /// offers the store when the player is short.
    /// </summary>
    public class GunShopUIController : BaseUIController, IGunShopUIController
    {
        [Inject] private IGoodsManager goodsManager;
        [Inject] private IGunShopView view;
        [Inject] private IYesOrNoPopupView yesOrNoPopupView;

        public void BuyGun(GoodsType currency, int price, int weaponId)
        {
            if (goodsManager.GetGoodsValue<int>(currency) < price)
            {
                yesOrNoPopupView.OpenNotEnoghCurrencyPopup(currency == GoodsType.Crystalls);
                return;
            }

            goodsManager.ChangeGoodsValue(currency, -price);
            goodsManager.AddBoughtWeapon(weaponId);
            // Bought from the gun shop screen itself: it has nothing left to sell.
            if (IsOpened)
            {
                view.Close();
            }
        }
    }
}
