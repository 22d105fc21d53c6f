using System;
using GoogleMobileAds.Api;

namespace Brarorix.Concept.Global.Ads
{
    /// <summary>
    /// Класс для видеореклами от Google AdMob
    /// </summary>
    /// <seealso cref="Brarorix.Concept.Global.Ads.AbstractAdMob" />
    class AdMobRewardVideo : AbstractAdMob
    {
        private string id;
        private RewardBasedVideoAd rewardBasedVideo;

        private Action<AdsResult> rewardedCallback;

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="AdMobRewardVideo" />.
        /// </summary>
        /// <param name="id">Идентификатор рекламного видео.</param>
        public AdMobRewardVideo(string id)
        {
            this.id = id;
            // Uses the SDK's shared rewarded-video instance, so all handlers attach to that one
            // object.
            this.rewardBasedVideo = RewardBasedVideoAd.Instance;
            // Handlers are attached only here; Request can be called repeatedly without adding
            // subscribers.
            LoadNew();
        }

        /// <summary>
        /// Запускает процесс показа видеорекламы.
        /// </summary>
        /// <param name="callback">Функция обратного вызова, возвращающая результат <see cref="AdsResult"/></param>
        public void Run(Action<AdsResult> callback = null)
        {
            // Set before Show so events raised during display reach this callback.
            this.rewardedCallback = callback;
            rewardBasedVideo.Show();
        }

        /// <summary>
        /// Указывает, при загрузке видеорекламы
        /// </summary>
        /// <returns>
        ///   <c>true</c> рекламу можно показывать; в противном случае <c>false</c>.
        /// </returns>
        public bool IsReady()
        {
            return rewardBasedVideo.IsLoaded();
        }

        /// <summary>
        /// Запрос на загрузка видеорекламы
        /// </summary>
        public void Request()
        {
            rewardBasedVideo.LoadAd(CreateAdRequest(), id);
        }

        /// <summary>
        /// Пересоздание видеорекламы
        /// </summary>
        private void LoadNew()
        {
            // Requesting before subscribing is fine as long as load results arrive asynchronously.
            Request();
            rewardBasedVideo.OnAdLoaded += (sender, args) => ResetFailCount();
            // A rewarded run reports Finished first; the close event that follows finds the
            // callback cleared and reports nothing.
            rewardBasedVideo.OnAdRewarded += (sender, args) => RewardCallbackResult(AdsResult.Finished);
            rewardBasedVideo.OnAdFailedToLoad += (sender, args) => 
            {
                IncreaseFailCount();
                // A load failure also ends a pending run with Failed.
                RewardCallbackResult(AdsResult.Failed);
            };
            rewardBasedVideo.OnAdClosed += (sender, args) => RewardCallbackResult(AdsResult.Skipped);
        }

        /// <summary>
        /// Вызывает функцию обратного вызова с указанным результатом
        /// </summary>
        /// <param name="result">The result.</param>
        private void RewardCallbackResult(AdsResult result)
        {
            if (rewardedCallback != null)
                rewardedCallback(result);
            // Cleared after the first result, so each Run receives at most one result.
            rewardedCallback = null;
        }
    }
}
