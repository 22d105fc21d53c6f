using System;
using GoogleMobileAds.Api;

namespace Brarorix.Concept.Global.Ads
{
    /// <summary>
    /// Класс для ролика с рекламой от Google AdMob
    /// </summary>
    /// <seealso cref="Brarorix.Concept.Global.Ads.AbstractAdMob" />
    class AdMobInterstitial : AbstractAdMob
    {
        private string id;
        private InterstitialAd interstitial;
        /// <summary>
        /// Keeps a second ad loading in the background so a fresh one is ready to take over after
        /// the current one closes.
        /// </summary>
        private InterstitialAd interstitialBackground;

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="AdMobInterstitial" />.
        /// </summary>
        /// <param name="id">Идентификатор рекламного блока.</param>
        public AdMobInterstitial(string id)
        {
            this.id = id;
            // Loading starts in the constructor, so the SDK must already be initialised.
            LoadNew();
        }

        /// <summary>
        /// Показать готовый ролик с рекламой.
        /// </summary>
        public void Show()
        {
            // Assumes the current ad has loaded; check IsReady before calling.
            interstitial.Show();
        }

        /// <summary>
        /// Показывает готов ли ролик с рекламой для показа
        /// </summary>
        public bool IsReady()
        {
            return (interstitial.IsLoaded());
        }

        /// <summary>
        /// Пересоздает ролик с рекламой
        /// </summary>
        private void LoadNew()
        {
            if (interstitial == null)
            {
                interstitial = GetNew((sender, args) => LoadNew());
                interstitialBackground = GetNew((sender, args) => LoadNew());
            }
            else
            {
                // The closed ad is destroyed, the preloaded one moves up, and a new background ad
                // is requested.
                interstitial.Destroy();
                interstitial = interstitialBackground;
                interstitialBackground = GetNew((sender, args) => LoadNew());
            }
        }

        private InterstitialAd GetNew(EventHandler<EventArgs> onAdClosed)
        {
            InterstitialAd ad = new InterstitialAd(id);
            ad.OnAdLoaded += (sender, args) => ResetFailCount();
            ad.OnAdFailedToLoad += (sender, args) =>
            {
                IncreaseFailCount();
                // A current ad that failed to load never closes: it is rotated out as a closed one is.
                if (sender == interstitial)
                    onAdClosed(sender, args);
            };
            // Closing any ad triggers the next rotation.
            ad.OnAdClosed += onAdClosed;
            ad.LoadAd(CreateAdRequest());

            return ad;
        }
    }
}
