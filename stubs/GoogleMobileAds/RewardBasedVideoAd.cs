// Plain stand-in of the AdMob SDK (GoogleMobileAds.Api): RewardBasedVideoAd, the shared rewarded video.
using System;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// The one rewarded video of the app (<see cref="Instance"/>). LoadAd raises OnAdLoaded (or
    /// OnAdFailedToLoad when <see cref="AdMobStandIn.FailLoads"/> is set) inside the call. Show on
    /// a loaded video is a view watched to its end: the video stops being loaded, then
    /// OnAdRewarded and OnAdClosed are raised, in that order. Show on a video that is not loaded
    /// does nothing, or raises OnAdFailedToLoad while <see cref="AdMobStandIn.FailLoads"/> is set.
    /// </summary>
    public class RewardBasedVideoAd
    {
        private static RewardBasedVideoAd instance = new RewardBasedVideoAd();

        private string adUnitId;
        private bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        private RewardBasedVideoAd()
        {
        }

        public static RewardBasedVideoAd Instance
        {
            get { return instance; }
        }

        internal static void ResetInstance()
        {
            instance = new RewardBasedVideoAd();
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            this.adUnitId = adUnitId;
            var failure = AdMobStandIn.TryLoad("rewarded video", adUnitId);
            if (failure != null)
            {
                loaded = false;
                OnAdFailedToLoad?.Invoke(this, failure);
                return;
            }
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            if (!loaded)
            {
                var failure = AdMobStandIn.ShowWithNothingLoaded("rewarded video", adUnitId);
                if (failure != null)
                    OnAdFailedToLoad?.Invoke(this, failure);
                return;
            }
            loaded = false;
            UnityEngine.Debug.Log("AdMob: rewarded video " + adUnitId + " watched to the end");
            OnAdRewarded?.Invoke(this, new Reward());
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
