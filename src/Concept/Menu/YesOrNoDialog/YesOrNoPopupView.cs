/*
 * Runs a two-button confirmation popup whose button callbacks are stored from opening until a
 * click. Opening shows the ad banner and sets both callbacks to Close; OpenWithMessage then fills
 * in the texts and replaces the callbacks. Each button click runs its stored callback, if any, and
 * then closes the popup, which clears the callbacks and hides the banner. One helper builds a
 * not-enough-currency prompt whose yes button opens the shop.
 */
namespace Brarorix.Concept.Menu.YesOrNoDialog
{
    using System;
    using Global.Ads;
    using Global.Localization;
    using Global.IAPManager;
    using Brarorix.Injectro.Core;
    using Brarorix.Concept.Menu.IAP;
    using Common.BaseUIClasses;
    using UnityEngine.UI;
    using UnityEngine;

    public class YesOrNoPopupView : BaseView, IYesOrNoPopupView
    {
        [SerializeField]
        private Text headerText;

        [SerializeField]
        private Text mainText;

        [SerializeField]
        private Text firstButtonText;

        [SerializeField]
        private Text secondButtonText;

        [Inject]
        private ILocalizationManager localizationManager;

        [Inject]
        private IIAPView iapView;

        [Inject]
        private IAdsManager adsManager;

        private Action storedOnYesAction;

        private Action storedOnNoAction;

        public override IUIController GetCurrentController()
        {
            return null;
        }

        public override ViewType GetViewType()
        {
            return ViewType.PopUp;
        }

        public override void Open()
        {
            // Until OpenWithMessage replaces them, both buttons just close the popup.
            storedOnYesAction = Close;
            storedOnNoAction = Close;
            adsManager.ToggleBanner(true);
            base.Open();
        }

        public override void Close()
        {
            // Clearing the callbacks keeps a later click from running the previous popup's action.
            storedOnYesAction = null;
            storedOnNoAction = null;
            adsManager.ToggleBanner(false);
            base.Close();
        }

        public void OpenWithMessage(string headerText, string mainText, Action firstAction, Action secondAction)
        {
            // Button labels come from the localization keys "YES" and "NO".
            var firstActionText = localizationManager.Translate("YES");
            var secondActionText = localizationManager.Translate("NO");

            OpenWithMessage(headerText, mainText, firstAction, secondAction, firstActionText, secondActionText);
        }

        public void OpenWithMessage(string headerText, string mainText, Action firstAction, Action secondAction, string firstTitle, string secondTitle)
        {
            // Open must run first, because it resets the callbacks to Close; callbacks set before
            // this call would be lost.
            Open();

            this.headerText.text = headerText;
            this.mainText.text = mainText;
            storedOnYesAction = firstAction;
            storedOnNoAction = secondAction;

            firstButtonText.text = firstTitle;
            secondButtonText.text = secondTitle;
        }

        public void OpenNotEnoghCurrencyPopup(bool gems = false)
        {
            var headerText = !gems ? localizationManager.Translate("NOT ENOUGH GOLD") : localizationManager.Translate("NOT ENOUGH GEMS");
            var mainText = localizationManager.Translate("DO YOU WANT TO BUY MORE?");

            // A null action makes "No" only close the popup. "Yes" opens the shop on the Gems tab
            // or the Credits tab.
            OpenWithMessage(headerText, mainText, () => OpenStore(gems), null);
        }

        private void OpenStore(bool onGems)
        {
            var tab = !onGems ? IAPViewTab.Credits : IAPViewTab.Gems;
            iapView.Open(tab);
        }

        public void FirstButtonClicked()
        {
            if (storedOnYesAction != null)
            {
                // The callback runs before Close, so it may open another view, such as the shop,
                // while this popup is still open.
                storedOnYesAction();
            }

            // Close runs even when the callback is null, so a missing action still dismisses the
            // popup.
            Close();
        }

        public void SecondButtonClicked()
        {
            if (storedOnNoAction != null)
            {
                storedOnNoAction();
            }

            Close();
        }
    }
}
