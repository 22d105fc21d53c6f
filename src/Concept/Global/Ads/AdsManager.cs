/*
 * Chooses between AdMob and Unity Ads for interstitial, rewarded and banner ads, and reports each
 * start and callback to analytics. PostResolved must run first: it reads the stored ad-free flag,
 * builds both network wrappers and derives the short analytic IDs that the other methods use.
 * Interstitial and rewarded calls use AdMob and fall back to Unity Ads only once AdMob reports a
 * failure, and the Is*Ready methods make the same choice. Each ad kind has its own cooldown, and
 * rewarded results come back through the main-thread executor, which also requests the next AdMob
 * rewarded ad.
 */
using System;
using GoogleMobileAds.Api;
using Brarorix.Concept.Common;
using Brarorix.Concept.Global.Analytics;
using Brarorix.Concept.Global.MainThread;
using Brarorix.Concept.Global.Preference;
using Brarorix.Injectro.Core;
using UnityEngine;
using Object = System.Object;

namespace Brarorix.Concept.Global.Ads {

    [Singleton]
    [PostResolveDependency(typeof(IPreferenceManager), typeof(IAnalyticsManager))]
    public class AdsManager : MonoBehaviour, IAdsManager, IPostResolved {
        /// <summary>
        /// Cooldowns in seconds of Time.time. Both last-show times start at 0, so neither ad kind
        /// is offered in the first 120 seconds after startup: at Time.time 100 the check is 100
        /// &gt; 120, which is false, and at 121 it passes.
        /// </summary>
        public const float InterstitialShowMinTime = 120;
        public const float RewardShowMinTime = 120;

        [Inject] private IPreferenceManager preferenceManager;
        [Inject] private IMainThreadExecutor mainThreadExecutor;
        [Inject] private IAnalyticsManager analyticsManager;

        [Header("Android")]
        [SerializeField] private string unityAppIdAndroid;

        [Space]
        [SerializeField] private string addMobAppIdAndroid;
        [Space]
        [SerializeField] private string addMobBannerIdAndroid;
        [SerializeField] private string addMobInterstitialIdAndroid;
        [SerializeField] private string addMobRewardedIdAndroid;

        [Space]
        [Header("iOS")]
        [SerializeField] private string unityAppIdIos;

        [Space]
        [SerializeField] private string addMobAppIdIos;
        [Space]
        [SerializeField] private string addMobBannerIdIos;
        [SerializeField] private string addMobInterstitialIdIos;
        [SerializeField] private string addMobRewardedIdIos;

        [SerializeField] private AbstractAdMob.MaxAdContentRating maxAdContentRating;

        [Space]
        [SerializeField] private string unityAdsRewardedZone;

        private AdMob adMob;
        private UnityAds unityAds;
        private RewardBasedVideoAd rewardBasedVideo;
        private bool isNoAds;
        private bool isTagForChildDirectedTreatment;
        private bool bannerToggled;

        private bool admobBannerIsSuccess;
        private bool admobRewardedIsOk;

        private float interstitialLastTime;
        private float rewardLastTime;

        /// <summary>
        /// Last four characters of the matching ad unit or app ID, attached to analytics events to
        /// tell the sources apart; set in PostResolved.
        /// </summary>
        private string adMobRWAnalyticId;
        private string adMobFSAnalyticId;
        private string unityAnalyticId;

        #region Interface methods

        /// <summary>
        /// Runs after the preference and analytics managers are resolved, as the class attribute
        /// requires, because both are used here. The content rating is applied before the AdMob
        /// wrapper is created. An ad-free user is reported as a paying user on every start through
        /// the reliable path, so that event is resent.
        /// </summary>
        public void PostResolved() {
            isNoAds = preferenceManager.LoadValue<bool>(AdsKeysContainer.IsAdsFree, false);
            AbstractAdMob.SetMaxAdContentRating(maxAdContentRating);
            adMob = new AdMob(GetAdMobAppId(),
                GetAdMobBannerId(),
                GetAdMobInterstitialId(),
                GetAdMobRewardedId());
            unityAds = new UnityAds(GetUnityAppId(), unityAdsRewardedZone);
            if (isNoAds) {
                analyticsManager.SendEventReliable(AnalyticsEventType.PayingUser);
            }

            adMobRWAnalyticId = makeIdForAnalytic(GetAdMobRewardedId());
            adMobFSAnalyticId = makeIdForAnalytic(GetAdMobInterstitialId());
            unityAnalyticId = makeIdForAnalytic(GetUnityAppId());
        }

        /// <summary>
        /// Repeated requests for the same state are skipped. The requested state is stored even
        /// when ad-free forces the banner hidden, and any exception from AdMob is swallowed so it
        /// never reaches the caller.
        /// </summary>
        public void ToggleBanner(bool show) {
            if (show == bannerToggled)
                return;
            bannerToggled = show;
            try {
                if (isNoAds) {
                    adMob.ToggleBanner(false);
                    return;
                }
                adMob.ToggleBanner(show);
            }
            catch (Exception) {
            }
        }

        /// <summary>
        /// Does nothing for ad-free users or inside the cooldown. The cooldown restarts before the
        /// attempt, so it restarts even when neither network shows anything. AdMob is used unless
        /// it reports a failed interstitial; only then is Unity Ads tried, and only if it is ready.
        /// </summary>
        public void ShowInterstitial() {
            if (isNoAds || !IsInterstitialTimeOk())
                return;
            try {
                interstitialLastTime = Time.time;
                if (!adMob.IsInterstitialFailed()) {
                    adMob.ShowInterstitial();
                    analyticsManager.SendEvent(AnalyticsEventType.AdsFSStart, adMobFSAnalyticId);
                    return;
                }

                if (unityAds.IsInterstitialReady()) {
                    unityAds.ShowInterstitial();
                    analyticsManager.SendEvent(AnalyticsEventType.AdsFSStart, unityAnalyticId);
                    return;
                }
            }
            catch (Exception) {
            }
        }

        /// <summary>
        /// Makes the same network choice as ShowInterstitial, so true means ShowInterstitial will
        /// try that network.
        /// </summary>
        public bool IsInterstitialReady() {
            if (isNoAds || !IsInterstitialTimeOk())
                return false;
            if (adMob.IsInterstitialFailed())
                return unityAds.IsInterstitialReady();
            return adMob.IsInterstitialReady();
        }

        /// <summary>
        /// The ad-free flag does not block this method. Inside the cooldown it returns without
        /// calling the callback. Only an exception reports Failed. If AdMob has failed and Unity
        /// Ads is not ready, nothing is shown and the callback is never called, yet the cooldown
        /// has still restarted.
        /// </summary>
        public void RunRewardAds(Action<AdsResult> callback) {
            if (!IsRewardTimeOk())
                return;
            rewardLastTime = Time.time;
            try {
                if (!adMob.IsRewardFailed()) {
                    adMob.RunReward(MainThreadCallBack(callback, adMobRWAnalyticId));
                    analyticsManager.SendEvent(AnalyticsEventType.AdsRWStart, adMobRWAnalyticId);
                    return;
                }

                if (unityAds.IsRewardReady()) {
                    unityAds.RunRewardAds(MainThreadCallBack(callback, unityAnalyticId));
                    analyticsManager.SendEvent(AnalyticsEventType.AdsRWStart, unityAnalyticId);
                    return;
                }
            }
            catch (Exception) {
                if (callback != null)
                    callback(AdsResult.Failed);
            }
        }

        public bool IsRewardReady() {
            if (!IsRewardTimeOk())
                return false;
            if (adMob.IsRewardFailed())
                return unityAds.IsRewardReady();
            return adMob.IsRewardReady();
        }

        /// <summary>
        /// Saves the flag so that later runs load it in PostResolved; repeated calls save only
        /// once.
        /// </summary>
        public void MakeAdsFree() {
            if (isNoAds) return;
            isNoAds = true;
            preferenceManager.SaveValue<bool>(AdsKeysContainer.IsAdsFree, true);
        }

        #endregion

        #region Help methods

        /// <summary>
        /// Keeps the last four characters, so an ID ending in "7890" gives "7890". IDs shorter than
        /// four characters come back whole because the start index is clamped at 0.
        /// </summary>
        private string makeIdForAnalytic(string baseId) {
            return baseId.Substring(Mathf.Max(0, baseId.Length - 4));
        }

        /// <summary>
        /// Wraps the caller's callback so the result is handled on the main thread in scene
        /// context. The wrapper logs the rewarded-callback event, runs the callback, then requests
        /// a new AdMob rewarded ad unless AdMob reports failure. A null callback gives an empty
        /// delegate, so neither the event nor the new request happens.
        /// </summary>
        private Action<AdsResult> MainThreadCallBack(Action<AdsResult> callback, string analyticId = "-1") {
            if (callback == null)
                return delegate { };
            return delegate (AdsResult result) {
                mainThreadExecutor.Run(() => {
                    analyticsManager.SendEvent(AnalyticsEventType.AdsRWCallback, analyticId);
                    callback(result);
                    if (!adMob.IsRewardFailed())
                        adMob.RequestReward();
                }, EventContextType.Scene);
            };
        }

        private bool IsInterstitialTimeOk() {
            return Time.time - interstitialLastTime > InterstitialShowMinTime;
        }

        private bool IsRewardTimeOk() {
            return Time.time - rewardLastTime > RewardShowMinTime;
        }

        /// <summary>
        /// Each ID getter returns its Android field.
        /// </summary>
        private string GetAdMobAppId() {
            return addMobAppIdAndroid;
        }

        private string GetAdMobBannerId() {
            return addMobBannerIdAndroid;
        }

        private string GetAdMobInterstitialId() {
            return addMobInterstitialIdAndroid;
        }

        private string GetAdMobRewardedId() {
            return addMobRewardedIdAndroid;
        }

        private string GetUnityAppId() {
            return unityAppIdAndroid;
        }

        #endregion

    }

}
