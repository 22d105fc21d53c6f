/*
 * Drives the home menu screen: a news strip with one pin per news item taken from a pool, a
 * new-trophies badge, and buttons that open other menu views or external pages. The injected
 * controller fills the news through SetNewsCount and SetNews, and is told when a swipe on the
 * strip passes the switch threshold. Pins live in pinItems, and lastSelectedPinIndex marks the
 * highlighted one or -1 for none. Close returns every pin to the pool and resets that index, so
 * after a reopen SetNewsCount must run again before SetNews.
 */
using System.Collections.Generic;
using Brarorix.Concept.Common.BaseUIClasses;
using Brarorix.Concept.Common.Pool;
using Brarorix.Concept.Menu.DailyReward;
using Brarorix.Concept.Menu.IAP;
using Brarorix.Concept.Menu.Loadout;
using Brarorix.Concept.Menu.Options;
using Brarorix.Injectro.Core;
using UnityEngine;
using UnityEngine.UI;

namespace Brarorix.Concept.Menu.Home
{
    public class HomeView : BaseView, IHomeView
    {
        private const string VkontakteURL = "https://social.example/studio-page";
        private const string FacebookURL = "https://social.example/company-page";
        private const string FeedbackEmail = "feedback@studio.example";
        
        /// <summary>
        /// A release counts as a news switch only when the content x lies beyond plus or minus this
        /// many units.
        /// </summary>
        private const int MinScrollValueForSwitch = 50;
        /// <summary>
        /// After a switch the content is placed this far out on the opposite side.
        /// </summary>
        private const int ScrollContentOutboardValue = 1000;
        /// <summary>
        /// Seconds that must pass after an accepted switch before another pointer release can
        /// switch again.
        /// </summary>
        private const float TimeBetweenNewsChange = 0.5f;

        [Inject] private IHomeUIController controller;
        [Inject] private IOptionsView optionsView;
        [Inject] private ILoadoutView loadoutView;
        [Inject] private IPoolManager poolManager;
        [Inject] private IDailyRewardView dailyRewardView;
        [Inject] private IIAPView iapView;
        
        public Image NewTrophiesImage;

        public ScrollRect NewsScrollRect;
        public Image NewsImage;
        public Text NewsHeader;
        public Text NewsDescription;
        public RectTransform PinsPlace;
        public NewsPinItem PinItemPrefab;

        private readonly List<NewsPinItem> pinItems = new List<NewsPinItem>();

        /// <summary>
        /// Index into pinItems of the highlighted pin; -1 means none is highlighted.
        /// </summary>
        private int lastSelectedPinIndex = -1;
        /// <summary>
        /// Time.time of the last accepted switch; starting at 0 means releases in the first half
        /// second of play are ignored.
        /// </summary>
        private float lastChangeNewsTime = 0;

        /// <summary>
        /// Hides the badge and hands every pin back to the pool before the base close runs.
        /// </summary>
        public override void Close()
        {
            NewTrophiesImage.gameObject.SetActive(false);
            DeInitPins();
            base.Close();
        }

        public override IUIController GetCurrentController()
        {
            return controller;
        }

        public override ViewType GetViewType()
        {
            return ViewType.Content;
        }

        /// <summary>
        /// Appends count pins to whatever pins already exist; a count of zero or less adds nothing.
        /// </summary>
        public void SetNewsCount(int count)
        {
            for (var i = 0; i < count; i++)
            {
                var newsPin = poolManager.GetFromPool(PinItemPrefab);
                newsPin.transform.SetParent(PinsPlace);
                // Pooled pins can carry an old scale and position, so both are reset after
                // reparenting.
                newsPin.transform.localScale = Vector3.one;
                newsPin.transform.localPosition = Vector3.zero;
                newsPin.SetSelected(false);
                pinItems.Add(newsPin);
            }
        }

        /// <summary>
        /// newsIndex must be below the number of pins from SetNewsCount, or the list index throws.
        /// </summary>
        public void SetNews(Sprite image, string header, string description, int newsIndex)
        {
            // Unselect the previous pin first so only one pin stays highlighted.
            if (lastSelectedPinIndex != -1)
            {
                pinItems[lastSelectedPinIndex].SetSelected(false);
            }
            NewsImage.sprite = image;
            NewsHeader.text = header;
            NewsDescription.text = description;
            lastSelectedPinIndex = newsIndex; 
            pinItems[newsIndex].SetSelected(true);
        }

        public void ActivateNewTrophiesImage()
        {
            NewTrophiesImage.gameObject.SetActive(true);
        }

        #region Buttons callbacks
        public void NewsScrollPointerUp()
        {
            // Releases within TimeBetweenNewsChange seconds of the last switch are ignored.
            if (Time.time - lastChangeNewsTime <= TimeBetweenNewsChange) return;
            var isChanged = NewsScrollRect.content.anchoredPosition.x < -MinScrollValueForSwitch || NewsScrollRect.content.anchoredPosition.x > MinScrollValueForSwitch;
            if (!isChanged) return;
            // Example: content dragged to x = 80 gives isLeft true and moves the content to -1000;
            // x = -80 gives isLeft false and moves it to +1000, and y is kept either way.
            var isLeft = NewsScrollRect.content.anchoredPosition.x > MinScrollValueForSwitch;
            var newXPos = !isLeft ? ScrollContentOutboardValue : -ScrollContentOutboardValue;
            var curYPos = NewsScrollRect.content.anchoredPosition.y;
            NewsScrollRect.content.anchoredPosition = new Vector2(newXPos, curYPos);
            // The controller gets the direction, and the throttle clock restarts only when a
            // switch really happened.
            controller.NewsSwitched(isLeft);
            lastChangeNewsTime = Time.time;
        }

        public void PackagesClick()
        {
            iapView.Open(Global.IAPManager.IAPViewTab.Packages);
        }

        public void TrophiesClick()
        {
        }

        public void OptionsClick()
        {
            optionsView.Open();
        }

        public void PlayClick()
        {
            loadoutView.Open();
        }

        public void DailyRewardClick()
        {
            dailyRewardView.Open();
        }

        public void FeedbackClick()
        {
            // The mailto link carries the product name in its subject and an empty body.
            var subject = Application.productName + " feedback";
            Application.OpenURL($"mailto:{FeedbackEmail}?subject={subject}&body=");
        }

        public void VkontakteClick()
        {
            Application.OpenURL(VkontakteURL);
        }

        public void FacebookClick()
        {
            Application.OpenURL(FacebookURL);
        }
        #endregion

        #region Private

        private void DeInitPins()
        {
            for (var i = 0; i < pinItems.Count; i++)
            {
                var pinItem = pinItems[i];
                poolManager.ReturnToPool(pinItem);
            }
            pinItems.Clear();
            // Reset so a later SetNews does not try to unselect a pin that already went back to
            // the pool.
            lastSelectedPinIndex = -1;
        }

        #endregion
    }
}
