using System;
using System.Collections.Generic;
using Brarorix.Concept.Global.IAPManager;
using UnityEngine;
using UnityEngine.UI;

namespace Brarorix.Concept.Menu.IAP
{
    /// <summary>
    /// The rewarded-ad tile of a store tab: its button hands the tab and the tile's rewards to the
    /// callback given by RegisterRewardAds. Timer and state show as on IAPItem.
    /// </summary>
    public class RewardAdsItem : MonoBehaviour
    {
        private const string TimerFormat = "{0:00}:{1:00}:{2:00}";

        public List<IAPReward> Rewards;

        public Text TimerComponent;
        public GameObject ActiveBackgroundPanel;
        public GameObject DisactiveBackgroundPanel;
        public GameObject FreePanel;

        private IAPViewTab tab;
        private Action<IAPViewTab, List<IAPReward>> onClick;

        public void RegisterRewardAds(IAPViewTab viewTab, Action<IAPViewTab, List<IAPReward>> onClickCallback)
        {
            tab = viewTab;
            onClick = onClickCallback;
        }

        /// <summary>
        /// Bound to the tile's button. Does nothing before RegisterRewardAds.
        /// </summary>
        public void ItemClick()
        {
            if (onClick != null)
            {
                onClick(tab, Rewards);
            }
        }

        /// <summary>
        /// TimeSpan.MaxValue means "waiting, no countdown"; a positive span shows the countdown;
        /// zero or less shows the free panel.
        /// </summary>
        public void SetTimer(TimeSpan time)
        {
            if (TimeSpan.MaxValue == time)
            {
                TimerComponent.text = string.Empty;
                FreePanel.SetActive(false);
                return;
            }

            if (time > TimeSpan.Zero)
            {
                TimerComponent.text = string.Format(TimerFormat, time.Hours, time.Minutes, time.Seconds);
                FreePanel.SetActive(false);
                return;
            }

            TimerComponent.text = string.Empty;
            FreePanel.SetActive(true);
        }

        /// <summary>
        /// The timer is visible only while the tile is inactive.
        /// </summary>
        public void SetActiveState(bool isActive)
        {
            ActiveBackgroundPanel.SetActive(isActive);
            DisactiveBackgroundPanel.SetActive(!isActive);
            TimerComponent.gameObject.SetActive(!isActive);
        }
    }
}
