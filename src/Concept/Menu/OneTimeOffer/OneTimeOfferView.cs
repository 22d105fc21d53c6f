/*
 * Popup that offers one weapon at a random gem discount. OpenForWeapon opens the view, loads the
 * weapon's base and fully upgraded configs, draws a discount from possibleSales, computes the
 * prices and fills the texts and 3D preview. Accept buys with crystals at the reduced price when
 * the balance covers it; decline asks for confirmation first. A banner ad is shown while the popup
 * is open, and the model preview runs only while the popup has focus.
 */
using System;
using Brarorix.Concept.Common;
using Brarorix.Concept.Common.BaseUIClasses;
using Brarorix.Concept.Global.Ads;
using Brarorix.Concept.Global.Goods;
using Brarorix.Concept.Global.Localization;
using Brarorix.Concept.Global.ModelPreview;
using Brarorix.Concept.Global.Weapons;
using Brarorix.Concept.Menu.GunShop;
using Brarorix.Concept.Menu.YesOrNoDialog;
using Brarorix.Injectro.Core;
using UnityEngine;
using UnityEngine.UI;

namespace Brarorix.Concept.Menu.OneTimeOffer
{
    public class OneTimeOfferView : BaseView, IOneTimeOfferView
    {
        [Inject] private IWeaponManager weaponManager;
        [Inject] private IGoodsManager goodsManager;
        [Inject] private IGunShopUIController gunShopUIController;
        [Inject] private IModelPreviewManager modelPreviewManager;
        [Inject] private IYesOrNoPopupView yesNoPopup;
        [Inject] private ILocalizationManager localizationManager;
        [Inject] private IAdsManager adsManager;

        /// <summary>
        /// Picked uniformly by index, so repeated values weigh more: 10 comes up 3 times in 6, 20
        /// twice and 30 once.
        /// </summary>
        [SerializeField] private int[] possibleSales = {10, 10, 10, 20, 20, 30};

        [SerializeField] private RectTransform gunPreviewRect;
        [SerializeField] private Text oldPriceText;
        [SerializeField] private Text newPriceText;
        [SerializeField] private Text discountText;
        [SerializeField] private Text powerText;

        private WeaponConfig currentConfig;
        private WeaponConfig fullUpgradedConfig;
        private int oldPrice;
        private int newPrice;
        private int discount;

        public override void Open()
        {
            base.Open();
            adsManager.ToggleBanner(true);
        }

        public override void Close()
        {
            adsManager.ToggleBanner(false);
            base.Close();
        }

        public override void OnFocus()
        {
            base.OnFocus();
            
            // currentConfig stays null until the first OpenForWeapon runs InitOneTimeOffer, and
            // Open runs before that init, so focus without a config shows no preview.
            if (currentConfig == null)
            {
                return;
            }

            modelPreviewManager.StartShow(currentConfig.PreviewModel, gunPreviewRect);
        }

        public override void OnFocusLost()
        {
            base.OnFocusLost();
            modelPreviewManager.StopShow();
        }

        public override IUIController GetCurrentController()
        {
            return null;
        }

        public override ViewType GetViewType()
        {
            return ViewType.PopUp;
        }
        public void OpenForWeapon(int weaponID)
        {
            Open();
            InitOneTimeOffer(weaponID);
        }

        public void DeclineButtonClick()
        {
            var header = localizationManager.Translate("ARE YOU SURE?");
            var description = localizationManager.Translate("One_Time_Offer_Description");
            var noLabel = localizationManager.Translate("NO");
            var yesLabel = localizationManager.Translate("YES");
            
            // Passes null and Close as the two actions, so only one of the two answers closes the
            // offer.
            yesNoPopup.OpenWithMessage(
                header, 
                description,  
                null, Close, 
                noLabel, yesLabel
            );
        }

        public void AcceptButtonClick()
        {
            // When the crystal balance is below the discounted price, the offer stays open and a
            // not-enough-currency popup is shown.
            if (goodsManager.GetGoodsValue<int>(GoodsType.Crystalls) < newPrice)
            {
                yesNoPopup.OpenNotEnoghCurrencyPopup(true);
                return;
            }
            
            gunShopUIController.BuyGun(GoodsType.Crystalls, newPrice, currentConfig.ID);
            Close();
            
        }

        private void InitOneTimeOffer(int weaponID)
        {
            // The base config supplies the price and current power; the max-upgraded config
            // supplies the power ceiling shown after the slash.
            currentConfig = weaponManager.GetWeapon(weaponID, new[] { 0, 0, 0, 0, 0, 0 });
            fullUpgradedConfig = weaponManager.GetWeaponWithMaxUpgrades(weaponID);
            
            discount = GetSale();
            oldPrice = currentConfig.GemPrice;
            // Integer math, multiplying before dividing: 95 gems at 20% gives 95 * 20 / 100 = 19
            // off, so the new price is 76.
            newPrice = oldPrice - oldPrice * discount / 100;

            UpdateView();
        }

        private void UpdateView()
        {
            modelPreviewManager.StartShow(currentConfig.PreviewModel, gunPreviewRect);
            // The first stat is cast to int and shown as base over max-upgraded, for example
            // "120/300".
            powerText.text = ((int)currentConfig.Stats[0].Value).ToString() + "/" +
                             ((int)fullUpgradedConfig.Stats[0].Value).ToString();
            oldPriceText.text = oldPrice.ToString();
            newPriceText.text = newPrice.ToString();
            // Shows the discount as "-20", with no percent sign.
            discountText.text = "-" + discount.ToString();
        }

        private int GetSale()
        {
            // Random.Range with int arguments excludes the upper bound, so every index of the
            // array can be picked and none past its end.
            return possibleSales[UnityEngine.Random.Range(0, possibleSales.Length)];
        }

    }
}
