/*
 * Runs the store popup's logic: it loads the offers of a tab from the IAP manager into the view,
 * keeps offer countdowns and the ad item state fresh, and handles purchases and rewarded ads.
 * currentTab and iapsWithTimer hold the loaded tab and its timed offers; LoadTab rewrites both and
 * is rerun after a successful purchase, after an ad reward, and when a timed offer expires.
 * PostResolved must run before anything ticks, because it builds the slow update that FixedUpdate
 * drives while the popup is open. An ad click must pass a 10 second cooldown and a readiness
 * check, then a confirmation popup, before the ad runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brarorix.Concept.Common.BaseUIClasses;
using Brarorix.Concept.Global;
using Brarorix.Concept.Global.Ads;
using Brarorix.Concept.Global.Analytics;
using Brarorix.Concept.Global.DailyTasks;
using Brarorix.Concept.Global.Goods;
using Brarorix.Concept.Global.IAPManager;
using Brarorix.Concept.Global.Localization;
using Brarorix.Concept.Global.TimeManager;
using Brarorix.Concept.Menu.Reward;
using Brarorix.Concept.Menu.YesOrNoDialog;
using Brarorix.Injectro.Core;

namespace Brarorix.Concept.Menu.IAP
{
    [Singleton]
    public class IAPUIController : BaseUIController, IIAPUIController
    {
        /// <summary>
        /// Seconds between timer refreshes, passed to the slow update.
        /// </summary>
        private const float timerUpdateTime = 1.0f;

        /// <summary>
        /// Seconds after the last ad attempt during which ad clicks are ignored.
        /// </summary>
        private const float adsCooldownTime = 10;
        
        [Inject] private ITimeManager timeManager;
        [Inject] private IIAPManager iapManager;
        [Inject] private IIAPView iapView;
        [Inject] private IAdsManager adsManager;
        [Inject] private IRewardView rewardView;
        [Inject] private IGoodsManager goodsManager;
        [Inject] private IDailyTasksManager dailyTasksManager;
        [Inject] private IYesOrNoPopupView yesOrNoPopupView;
        [Inject] private ILocalizationManager localizationManager;
        
        /// <summary>
        /// Offers of the current tab whose ExpireTime is not DateTime.MaxValue.
        /// </summary>
        private IList<IAPInfo> iapsWithTimer = new List<IAPInfo>();
        private SlowUpdateProc slowUpdateProc;
        
        private IAPViewTab currentTab;
        
        public override void OnOpen()
        {
            base.OnOpen();
            LoadTab(IAPViewTab.Credits);
        }

        public void OnBuyResult(IAPResultEvent e)
        {
            // A failed purchase leaves the UI as it is.
            if (!e.Success) return;

            // ToDictionary throws if two rewards share a RewardType.
            rewardView.OpenWithRewards(e.RewardList.ToDictionary(i => i.RewardType, i => i.RewardCountOrId));
            LoadTab(currentTab);
        }

        public void PostResolved()
        {
            slowUpdateProc = new SlowUpdateProc(SlowUpdate, timerUpdateTime);
            iapView.SetAdsItem(IAPViewTab.Credits, AdsClicked);
            iapView.SetAdsItem(IAPViewTab.Gems, AdsClicked);
        }

        public void AdsClicked(IAPViewTab tab, List<IAPReward> rewards)
        {
            var now = timeManager.GetCurrentDateTime();
            // Example: last ad at 12:00:00 and now 12:00:07 gives 7 seconds, under 10, so the
            // click is dropped; the same happens whenever no reward ad is ready.
            if ((now - iapManager.GetLastAdsTime()).TotalSeconds < adsCooldownTime || !adsManager.IsRewardReady())
            {
                return;
            }
            var title = localizationManager.Translate("ARE YOU SURE?");
            var message = localizationManager.Translate("before_ads_message");
            // Only the yes answer runs the ad; the no action is null.
            yesOrNoPopupView.OpenWithMessage(title, message, () => 
            {
                RunAds(rewards);  
            }, null);
        }

        private void RunAds(List<IAPReward> rewards)
        {
            adsManager.RunRewardAds(adsResult =>
            {
                // The cooldown restarts for every ad result, not only for a finished one.
                iapManager.SetLastAdsTime(timeManager.GetCurrentDateTime());
                if (adsResult != AdsResult.Finished)
                {
                    return;
                }
                GiveAdsRewardToPlayer(rewards);
                dailyTasksManager.VideoWatched();
            });
        }

        private void GiveAdsRewardToPlayer(List<IAPReward> rewards)
        {
            // Every reward is granted before the reward view opens; the tab then reloads to
            // refresh its state.
            rewards.ForEach(i=> goodsManager.GiveUniversalReward(i.RewardType, i.RewardCountOrId));
            rewardView.OpenWithRewards(rewards.ToDictionary(i => i.RewardType, i => i.RewardCountOrId));
            LoadTab(currentTab);
        }

        public void IAPWithIdClicked(string id)
        {
            iapManager.Buy(id, OnBuyResult);
        }

        public void CreditsButtonClicked()
        {
            LoadTab(IAPViewTab.Credits);
        }

        public void GemsButtonClicked()
        {
            LoadTab(IAPViewTab.Gems);
        }

        public void PackagesButtonClicked()
        {
            LoadTab(IAPViewTab.Packages);
        }
        
        private void LoadTab(IAPViewTab viewTab)
        {
            var infoList = new List<IAPInfo>(iapManager.GetInAppsOfType(viewTab));
            // Only offers with a real expiry get countdowns.
            iapsWithTimer = infoList.Where(item => item.ExpireTime != DateTime.MaxValue).ToList();
            // Offers are shown in ascending Weight order.
            iapView.SetIAPs(infoList.OrderBy(i => i.Weight).ToList());
            iapView.SetSelectedTab(viewTab);
            // currentTab is set before UpdateTimers, so the ad timer switch acts on the new tab.
            currentTab = viewTab;
            UpdateTimers();
        }

        private void SlowUpdate()
        {
            // An expired offer triggers a full reload of the current tab.
            if (UpdateTimers())
            {
                LoadTab(currentTab);
            }
        }

        private bool UpdateTimers()
        {
            var now = timeManager.GetCurrentDateTime();
            for (int i = 0, count=iapsWithTimer.Count; i < count; i++)
            {
                // Example: expiry at 12:00:05 and now 12:00:00 leave 5 seconds, shown as 00:00:05;
                // once now passes an expiry the loop returns true at that offer, skipping later
                // offers and the ad timer on this tick.
                var leftTime = iapsWithTimer[i].ExpireTime - now;
                if (leftTime.TotalMilliseconds < 0)
                {
                    return true;
                }
                iapView.SetTimer(iapsWithTimer[i].Id, leftTime);
            }
            
            // Packages has no ad item; any other tab value throws.
            switch (currentTab)
            {
                case IAPViewTab.Credits:
                    HandleAdsTimer(IAPViewTab.Credits, adsCooldownTime, now, iapManager.GetLastAdsTime());
                    break;
                case IAPViewTab.Gems:
                    HandleAdsTimer(IAPViewTab.Gems, adsCooldownTime, now, iapManager.GetLastAdsTime());
                    break;
                case IAPViewTab.Packages:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            return false;
        }

        private void HandleAdsTimer(IAPViewTab tab, float cooldownTime, DateTime curTime, DateTime lastTime)
        {
            // Ready gives an active ad item with a zero timer; not ready gives an inactive one
            // with TimeSpan.MaxValue.
            var isReady = adsManager.IsRewardReady();
            iapView.SetAdsReady(tab, isReady);
            iapView.SetAdsTimer(tab, !isReady ? TimeSpan.MaxValue : TimeSpan.Zero);
        }

        private void FixedUpdate()
        {
            // Nothing ticks before PostResolved has run or while the popup is closed.
            if (slowUpdateProc != null && IsOpened)
            {
                slowUpdateProc.ProceedOnFixedUpdate();
            }
        }
    }
}
