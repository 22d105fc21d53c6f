// Plain stand-in of the AdMob SDK (GoogleMobileAds.Api): BannerView, a banner ad.
using System;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// A banner. LoadAd loads it and shows it (as the SDK does); Hide and Show switch its
    /// visibility. Load results are raised inside LoadAd.
    /// </summary>
    public class BannerView
    {
        private readonly string adUnitId;
        private readonly AdSize size;
        private readonly AdPosition position;
        private bool loaded;
        private bool visible;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public BannerView(string adUnitId, AdSize size, AdPosition position)
        {
            this.adUnitId = adUnitId;
            this.size = size;
            this.position = position;
        }

        public void LoadAd(AdRequest request)
        {
            var failure = AdMobStandIn.TryLoad("banner", adUnitId);
            if (failure != null)
            {
                OnAdFailedToLoad?.Invoke(this, failure);
                return;
            }
            loaded = true;
            visible = true;
            UnityEngine.Debug.Log("AdMob: banner " + size + " shown at " + position);
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public void Show()
        {
            if (!loaded || visible)
                return;
            visible = true;
            UnityEngine.Debug.Log("AdMob: banner " + size + " shown at " + position);
        }

        public void Hide()
        {
            if (!visible)
                return;
            visible = false;
            UnityEngine.Debug.Log("AdMob: banner hidden");
        }
    }
}
