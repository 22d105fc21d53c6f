using System;
using GoogleMobileAds.Api;

namespace Brarorix.Concept.Global.Ads
{
    /// <summary>
    /// Класс для управления рекламой от Google AdMob
    /// </summary>
    class AdMob
    {
        private readonly AdMobBanner adMobBanner;

        private readonly AdMobInterstitial adMobInterstitial;
        private readonly AdMobRewardVideo adMobRewardVideo;

        #region Public

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="AdMob"/>.
        /// </summary>
        public AdMob(string adMobAppId, string bannerId, string interstitialId, string rewardId)
        {
            // Initialize the Google Mobile Ads SDK.
            MobileAds.Initialize(adMobAppId);
            // Pauses the app while an ad is shown on iOS.
            MobileAds.SetiOSAppPauseOnBackground(true);

            // The banner is not loaded until it is first shown; the other two units begin loading
            // here.
            this.adMobBanner = new AdMobBanner(bannerId);
            this.adMobInterstitial = new AdMobInterstitial(interstitialId);
            this.adMobRewardVideo = new AdMobRewardVideo(rewardId);
        }

        /// <summary>
        /// Показать/скрыть баннер
        /// </summary>
        /// <param name="show">Состояние баннера</param>
        public void ToggleBanner(bool show)
        {
            adMobBanner.Toggle(show);
        }

        /// <summary>
        /// Определяет, является ли загрузка ролика с рекламой неудачной
        /// </summary>
        public bool IsInterstitialFailed()
        {
            return adMobInterstitial.IsFailed();
        }

        /// <summary>
        /// Показать готовый ролик с рекламой.
        /// </summary>
        public void ShowInterstitial()
        {
            // Call IsInterstitialReady first; Show does not check whether an ad has loaded.
            adMobInterstitial.Show();
        }

        /// <summary>
        /// Показывает готов ли ролик с рекламой для показа
        /// </summary>
        public bool IsInterstitialReady()
        {
            return adMobInterstitial.IsReady();
        }

        /// <summary>
        /// Определяет, является ли получение видеорекламы неудачным
        /// </summary>
        public bool IsRewardFailed()
        {
            return adMobRewardVideo.IsFailed();
        }

        /// <summary>
        /// Указывает, при загрузке видеорекламы
        /// </summary>
        /// <returns>
        ///   <c>true</c> рекламу можно показывать; в противном случае <c>false</c>.
        /// </returns>
        public bool IsRewardReady()
        {
            return adMobRewardVideo.IsReady();
        }

        /// <summary>
        /// Запускает процесс показа видеорекламы.
        /// </summary>
        /// <param name="callback">Функция обратного вызова, возвращающая результат <see cref="AdsResult"/></param>
        public void RunReward(Action<AdsResult> callback)
        {
            // Replaces any earlier callback that has not yet been invoked.
            adMobRewardVideo.Run(callback);
        }

        /// <summary>
        /// Запускает процесс запроса на получение видеорекламы.
        /// </summary>
        public void RequestReward()
        {
            adMobRewardVideo.Request();
        }

        #endregion
    }
}
