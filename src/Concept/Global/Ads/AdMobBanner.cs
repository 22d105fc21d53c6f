using GoogleMobileAds.Api;

namespace Brarorix.Concept.Global.Ads
{
    /// <summary>
    /// Класс для показа баннерной рекламы от Google AdMob
    /// </summary>
    /// <seealso cref="Brarorix.Concept.Global.Ads.AbstractAdMob" />
    class AdMobBanner : AbstractAdMob
    {
        private string id;
        /// <summary>
        /// Fixed bottom position and smart size for every banner.
        /// </summary>
        private readonly AdPosition position = AdPosition.Bottom;
        private readonly AdSize size = AdSize.SmartBanner;

        private BannerView bannerView;

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="AdMobBanner" />.
        /// </summary>
        /// <param name="id">Идентификатор рекламного блока.</param>
        public AdMobBanner(string id)
        {
            this.id = id;
        }

        /// <summary>
        /// Показать/скрыть баннер
        /// </summary>
        /// <param name="show">Состояние баннера</param>
        public void Toggle(bool show)
        {
            // Each show sends a new request, even if the banner is already visible; hiding keeps
            // the view for reuse.
            if (show)
                LoadNew();
            else if (bannerView != null)
                bannerView.Hide();
        }

        private void LoadNew()
        {
            if (bannerView != null)
            {
                bannerView.LoadAd(CreateAdRequest());
                bannerView.Show();
            }
            else
            {
                // Handlers are attached only when the view is created, so repeated shows do not
                // stack subscriptions.
                bannerView = new BannerView(id, size, position);
                bannerView.OnAdLoaded += (sender, args) => ResetFailCount();
                bannerView.OnAdFailedToLoad += (sender, args) => IncreaseFailCount();

                bannerView.LoadAd(CreateAdRequest());
            }      
        }
    }
}
