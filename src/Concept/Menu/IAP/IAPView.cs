/*
 * Shows the store popup: a scroll list of offer cards taken from a pool, three tab buttons, and
 * one rewarded-ad item each for the Credits and Gems tabs. The view holds no store logic; Open and
 * the tab buttons forward to the injected controller, which calls back into SetIAPs,
 * SetSelectedTab, SetTimer, SetAdsReady and SetAdsTimer. curIAPDictionary maps each shown offer id
 * to its card so timers can find it, and Clear sends every card back to the pool. Because Clear
 * hides both ad items, SetSelectedTab has to run after SetIAPs to show the right one again.
 */
using System;
using System.Collections.Generic;
using Brarorix.Concept.Common.BaseUIClasses;
using Brarorix.Concept.Common.BaseUIClasses.CustomizableUI;
using Brarorix.Concept.Common.Pool;
using Brarorix.Concept.Global.Analytics;
using Brarorix.Concept.Global.IAPManager;
using Brarorix.Concept.Global.Localization;
using Brarorix.Injectro.Core;
using UnityEngine;
using UnityEngine.UI;

namespace Brarorix.Concept.Menu.IAP
{
    public class IAPView : BaseView, IIAPView
    {
        [SerializeField]
        private RectTransform InAppItemsPlace;
        
        [SerializeField] private IAPItem iapItemPrefab;
        [SerializeField] private ScrollRect scrollRect;
        
        [SerializeField] private ColorsPack GreenSpecialOfferColorsPack;
        [SerializeField] private ColorsPack BlueSpecialOfferColorsPack;
        [SerializeField] private ColorsPack YellowSpecialOfferColorsPack;
        
        [SerializeField] private CustomizableElement CreditsButton;
        [SerializeField] private CustomizableElement GemsButton;
        [SerializeField] private CustomizableElement PackagesButton;
        
        [SerializeField] private ColorsPack SelectedButtonColorPack;
        [SerializeField] private ColorsPack DeselectedButtonColorPack;

        [SerializeField] private RewardAdsItem GemsAdsItem;
        [SerializeField] private RewardAdsItem CreditsAdsItem;
        
        /// <summary>
        /// Cards of the current list keyed by offer id; SetIAPs fills it and Clear empties it.
        /// </summary>
        private readonly IDictionary<string, IAPItem> curIAPDictionary = new Dictionary<string, IAPItem>();

        [Inject] private IIAPUIController iapUIController;
        [Inject] private IPoolManager poolManager;
        [Inject] private ILocalizationManager localizationManager;
        [Inject] private IAnalyticsManager analyticsManager;
        
        public override IUIController GetCurrentController()
        {
            return iapUIController;
        }

        public override ViewType GetViewType()
        {
            return ViewType.PopUp;
        }

        /// <summary>
        /// Cards go back to the pool before the base close runs.
        /// </summary>
        public override void Close()
        {
            Clear();
            base.Close();
        }

        public void Open(IAPViewTab tab)
        {
            
            // The base open runs first, then the controller loads the requested tab, then the
            // buttons are recolored and the open event is sent.
            base.Open();
            switch (tab)
            {
                case IAPViewTab.Credits:
                   iapUIController.CreditsButtonClicked();
                    break;
                case IAPViewTab.Gems:
                    iapUIController.GemsButtonClicked();
                    break;
                case IAPViewTab.Packages:
                    iapUIController.PackagesButtonClicked();
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(tab), tab, null);
            }
            SetSelectedTab(tab);
            analyticsManager.SendEventReliable(AnalyticsEventType.InAppOpen);
        }

        /// <summary>
        /// Binds the ad click to the Credits or Gems ad item; Packages has none, so nothing happens
        /// for it.
        /// </summary>
        public void SetAdsItem(IAPViewTab viewTab, Action<IAPViewTab, List<IAPReward>> onClick)
        {
            switch (viewTab)
            {
                case IAPViewTab.Credits:
                    CreditsAdsItem.RegisterRewardAds(viewTab, onClick);
                    break;
                case IAPViewTab.Gems:
                    GemsAdsItem.RegisterRewardAds(viewTab, onClick);
                    break;
                case IAPViewTab.Packages:
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(viewTab), viewTab, null);
            }
        }

        public void SetAdsTimer(IAPViewTab viewTab, TimeSpan time)
        {
            switch (viewTab)
            {
                case IAPViewTab.Credits:
                    CreditsAdsItem.SetTimer(time);
                    break;
                case IAPViewTab.Gems:
                    GemsAdsItem.SetTimer(time);
                    break;
                case IAPViewTab.Packages:
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(viewTab), viewTab, null);
            }
        }

        public void SetIAPs(IList<IAPInfo> inappList)
        {
            // Earlier cards return to the pool first, and both ad items are hidden along the way.
            Clear();
            for (var i=0; i<inappList.Count;i++)
            {
                var info = inappList[i];
                var inAppItem = poolManager.GetFromPool(iapItemPrefab);
                // Stays null for Disabled, so no special offer colors are set.
                ColorsPack packToUse = null;
                switch (info.SpecialOfferType)
                {
                    case SpecialOfferType.Disabled:
                        break;
                    case SpecialOfferType.GreenBg:
                        packToUse = GreenSpecialOfferColorsPack;
                        break;
                    case SpecialOfferType.YellowBg:
                        packToUse = YellowSpecialOfferColorsPack;
                        break;
                    case SpecialOfferType.BlueBg:
                        packToUse = BlueSpecialOfferColorsPack;
                        break;
                    default:
                        // An unlisted offer type throws, leaving the cards added so far in place.
                        throw new ArgumentOutOfRangeException();
                }

                // The offer text is translated first; a click calls the controller with the offer
                // id.
                inAppItem.SetInAppItem(info.Id, info.Price, info.ContentSprite, info.IsRecommend, packToUse, localizationManager.Translate(info.SpecialOfferText), iapUIController.IAPWithIdClicked);
                var itemTransform = inAppItem.GetComponent<RectTransform>();
                itemTransform.SetParent(InAppItemsPlace);
                itemTransform.localScale = Vector3.one;
                // Pooled cards can keep an old scale and position, so both are reset after
                // reparenting.
                itemTransform.localPosition = Vector3.zero;
                // Dictionary.Add throws on a repeated offer id.
                curIAPDictionary.Add(info.Id, inAppItem);
            }
            // Gives the rebuilt list a horizontal scroll velocity of 5000.
            scrollRect.velocity = new Vector2(5000f,0f);
        }

        public void SetTimer(string id, TimeSpan time)
        {
            // The id must be one of the offers from the last SetIAPs or the lookup throws
            // KeyNotFoundException; the controller passes ids from the same list it loaded.
            curIAPDictionary[id].SetTimer(time);
        }

        public void SetAdsReady(IAPViewTab viewTab, bool isReady)
        {
            switch (viewTab)
            {
                case IAPViewTab.Credits:
                    CreditsAdsItem.SetActiveState(isReady);
                    break;
                case IAPViewTab.Gems:
                    GemsAdsItem.SetActiveState(isReady);
                    break;
                case IAPViewTab.Packages:
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(viewTab), viewTab, null);
            }
        }

        public void SetSelectedTab(IAPViewTab viewTab)
        {
            // Exactly one button gets the selected colors; the ad item matching the tab is shown,
            // and both stay hidden for Packages.
            switch (viewTab)
            {
                case IAPViewTab.Credits:
                    CreditsButton.Colors = SelectedButtonColorPack;
                    GemsButton.Colors = DeselectedButtonColorPack;
                    PackagesButton.Colors = DeselectedButtonColorPack;
                    CreditsAdsItem.gameObject.SetActive(true);
                    GemsAdsItem.gameObject.SetActive(false);
                    break;
                case IAPViewTab.Gems:
                    CreditsButton.Colors = DeselectedButtonColorPack;
                    GemsButton.Colors = SelectedButtonColorPack;
                    PackagesButton.Colors = DeselectedButtonColorPack;
                    CreditsAdsItem.gameObject.SetActive(false);
                    GemsAdsItem.gameObject.SetActive(true);
                    break;
                case IAPViewTab.Packages:
                    CreditsButton.Colors = DeselectedButtonColorPack;
                    GemsButton.Colors = DeselectedButtonColorPack;
                    PackagesButton.Colors = SelectedButtonColorPack;
                    CreditsAdsItem.gameObject.SetActive(false);
                    GemsAdsItem.gameObject.SetActive(false);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(viewTab), viewTab, null);
            }
        }

        /// <summary>
        /// Tab buttons only forward to the controller, which reloads the list and reselects the
        /// tab.
        /// </summary>
        public void CreditsButtonClicked()
        {
            iapUIController.CreditsButtonClicked();
        }

        public void GemsButtonClicked()
        {
            iapUIController.GemsButtonClicked();
        }
        public void PackagesButtonClicked()
        {
            iapUIController.PackagesButtonClicked();
        }

        #region Private

        private void Clear()
        {
            foreach (var iapItem in curIAPDictionary.Values)
            {
                poolManager.ReturnToPool(iapItem);
            }
            
            // Cleared after the loop, since changing a dictionary while enumerating its values
            // would throw.
            curIAPDictionary.Clear();
            
            CreditsAdsItem.gameObject.SetActive(false);
            GemsAdsItem.gameObject.SetActive(false);
        }
        #endregion
    }
}
