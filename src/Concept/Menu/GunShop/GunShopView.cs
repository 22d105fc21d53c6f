/*
 * Shows one weapon at zero upgrades with its gem price and power, and runs the model preview in
 * gunPreviewRect while the view is open and focused. Closing or losing focus stops the preview,
 * and regaining focus restarts it for the last weapon opened. BuyClick hands that weapon's gem
 * price and ID to the controller as a crystal purchase.
 */
using Brarorix.Concept.Common.BaseUIClasses;
using Brarorix.Concept.Global.Goods;
using Brarorix.Concept.Global.ModelPreview;
using Brarorix.Concept.Global.Weapons;
using Brarorix.Injectro.Core;
using UnityEngine;
using UnityEngine.UI;

namespace Brarorix.Concept.Menu.GunShop
{
    /// <summary>
    /// Content screen selling one weapon for crystals at its full price, previewing its model.
    /// </summary>
    public class GunShopView : BaseView, IGunShopView
    {
        [Inject] private IGunShopUIController controller;
        [Inject] private IWeaponManager weaponManager;
        [Inject] private IModelPreviewManager modelPreviewManager;

        [SerializeField] private RectTransform gunPreviewRect;
        [SerializeField] private Text priceText;
        [SerializeField] private Text powerText;

        private WeaponConfig currentConfig;

        public override IUIController GetCurrentController()
        {
            return controller;
        }

        public override ViewType GetViewType()
        {
            return ViewType.Content;
        }

        public void OpenOnWeapon(int weaponId)
        {
            // new int[6] passes six upgrade levels, all 0.
            currentConfig = weaponManager.GetWeapon(weaponId, new int[6]);
            priceText.text = currentConfig.GemPrice.ToString();
            // The cast to int drops any fraction of the power stat.
            powerText.text = ((int)currentConfig[WeaponStatType.Power]).ToString();
            // The view opens before the preview starts.
            Open();
            modelPreviewManager.StartShow(currentConfig.PreviewModel, gunPreviewRect);
        }

        public override void Close()
        {
            modelPreviewManager.StopShow();
            base.Close();
        }

        public override void OnFocus()
        {
            base.OnFocus();
            // currentConfig stays null until the first OpenOnWeapon, so focus before then starts
            // no preview.
            if (currentConfig != null)
            {
                modelPreviewManager.StartShow(currentConfig.PreviewModel, gunPreviewRect);
            }
        }

        public override void OnFocusLost()
        {
            base.OnFocusLost();
            modelPreviewManager.StopShow();
        }

        public void BuyClick()
        {
            // Uses the weapon from the last OpenOnWeapon; before any such call currentConfig is
            // null and this throws NullReferenceException.
            controller.BuyGun(GoodsType.Crystalls, currentConfig.GemPrice, currentConfig.ID);
        }
    }
}
