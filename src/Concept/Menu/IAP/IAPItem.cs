/*
 * Renders one store offer card and reports a click on it back to the caller with the offer id.
 * SetInAppItem fills the card and resets the timer, price and free panels, which matters because
 * IAPView reuses cards from a pool. SetTimer later switches the card between no timer, a countdown
 * and a free state, and SetActiveState swaps the backgrounds and the timer visibility.
 * SetInAppItem must run before any click, since the click invokes the stored callback.
 */
using System;
using Brarorix.Concept.Common.BaseUIClasses.CustomizableUI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Brarorix.Concept.Menu.IAP
{
    public class IAPItem : MonoBehaviour, IPointerClickHandler
    {
        /// <summary>
        /// Two digits each for hours, minutes and seconds; 1 h 2 min 3 s becomes 01:02:03.
        /// </summary>
        private const string TimerFormat = "{0:00}:{1:00}:{2:00}";
        
        public Image InAppImageComponent;
        public GameObject RecommendObject;
        
        public CustomizableElement SpecialOfferCustomizableElement;
        public Text SpecialOfferTextComponent;

        public Text TimerComponent;
        public Text PriceComponent;
        
        public GameObject ActiveBackgroundPanel;
        public GameObject DisactiveBackgroundPanel;

        public GameObject PricePanel;
        public GameObject FreePanel;

        private string curId;
        private Action<string> onClick;
        private bool isRecommended;

        public void SetInAppItem(string inAppId, string price, Sprite contentSprite, bool isRecommended, ColorsPack specialOfferColorsPack,  string specialOfferText, Action<string> onClickCallback)
        {
            TimerComponent.gameObject.SetActive(false);
            curId = inAppId;
            InAppImageComponent.sprite = contentSprite;
            this.isRecommended = isRecommended;
            RecommendObject.SetActive(isRecommended);
            // The special offer badge shows only for non-empty text; null or empty hides it.
            SpecialOfferCustomizableElement.gameObject.SetActive(!string.IsNullOrEmpty(specialOfferText));
            SpecialOfferCustomizableElement.Colors = specialOfferColorsPack;
            SpecialOfferTextComponent.text = specialOfferText;
            onClick = onClickCallback;
            PricePanel.SetActive(true);
            FreePanel.SetActive(false);
            PriceComponent.text = price;
        }

        public void SetTimer(TimeSpan time)
        {
            if (!TimerComponent.gameObject.activeSelf)
            {
                TimerComponent.gameObject.SetActive(true); 
            }
            // TimeSpan.MaxValue means no timer: blank text, with the free and recommend marks
            // hidden.
            if (TimeSpan.MaxValue == time)
            {
                TimerComponent.text = string.Empty;
                FreePanel.SetActive(false);
                RecommendObject.SetActive(false);
                return;
            }
            // A positive time shows the countdown; zero or negative falls through to the free
            // state, which shows the recommend mark whatever SetInAppItem set.
            if (time > TimeSpan.Zero)
            {
                TimerComponent.text = string.Format(TimerFormat, time.Hours, time.Minutes, time.Seconds);
                FreePanel.SetActive(false);
                RecommendObject.SetActive(false);
                return;
            }
            TimerComponent.text = string.Empty;
            FreePanel.SetActive(true);
            RecommendObject.SetActive(true);
        }

        /// <summary>
        /// Active shows the active background and hides the timer; inactive shows the other
        /// background and the timer.
        /// </summary>
        public void SetActiveState(bool isActive)
        {
            ActiveBackgroundPanel.SetActive(isActive);
            DisactiveBackgroundPanel.SetActive(!isActive);
            TimerComponent.gameObject.SetActive(!isActive);
        }
        
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            onClick(curId);
        }
    }
}
