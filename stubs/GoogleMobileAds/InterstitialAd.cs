// Plain stand-in of the AdMob SDK (GoogleMobileAds.Api): InterstitialAd, a full-screen ad.
using System;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// A full-screen ad shown once. LoadAd raises OnAdLoaded (or OnAdFailedToLoad when
    /// <see cref="AdMobStandIn.FailLoads"/> is set) inside the call. Show on a loaded ad "plays"
    /// it at once: it stops being loaded and OnAdClosed is raised. Show on an ad that is not
    /// loaded does nothing, or raises OnAdFailedToLoad while <see cref="AdMobStandIn.FailLoads"/>
    /// is set. A destroyed ad does nothing any more.
    /// </summary>
    public class InterstitialAd
    {
        private readonly string adUnitId;
        private bool loaded;
        private bool destroyed;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            if (destroyed)
                return;
            var failure = AdMobStandIn.TryLoad("interstitial", adUnitId);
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
            if (destroyed)
                return;
            if (!loaded)
            {
                var failure = AdMobStandIn.ShowWithNothingLoaded("interstitial", adUnitId);
                if (failure != null)
                    OnAdFailedToLoad?.Invoke(this, failure);
                return;
            }
            loaded = false;
            UnityEngine.Debug.Log("AdMob: interstitial " + adUnitId + " shown and closed");
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        public void Destroy()
        {
            destroyed = true;
            loaded = false;
        }
    }
}
