using GoogleMobileAds.Api;

namespace Brarorix.Concept.Global.Ads
{
    /// <summary>
    /// Общий класс для рекламы от Google AdMob
    /// </summary>
    /// <seealso cref="Brarorix.Concept.Global.Ads.AbstractAds" />
    class AbstractAdMob : AbstractAds
    {
        /// <summary>
        /// Extra key sent with every request whenever a rating other than None is set.
        /// </summary>
        private const string MaxAdContentRatingName = "max_ad_content_rating";

        /// <summary>
        /// Определяет уровень возрастных ограничений рекламы
        /// </summary>
        public enum MaxAdContentRating
        {
            None,
            G,          // Предназначен для широкой аудитории.
            PG,         // Содержит лёгкие сцены насилия или отдалённо может носить шокирующий характер.
            T,          // Содержит большее количество сцен насилия, шокирующий контент или предназначен для привлечения подростковой аудитории.
            MA,         // Не рекомендуется к просмотру лицам младше 18 лет.
        }

        /// <summary>
        /// Static, so one limit applies to every ad type and affects only requests built after it
        /// is set.
        /// </summary>
        private static MaxAdContentRating maxAdContentRating;

        /// <summary>
        /// Устанавливает уровень возрастных ограничений рекламы
        /// </summary>
        public static void SetMaxAdContentRating(MaxAdContentRating value)
        {
            maxAdContentRating = value;
        }

        /// <summary>
        /// Создает запрос на показ рекламного видео
        /// </summary>
        protected AdRequest CreateAdRequest()
        {
            AdRequest.Builder builder = new AdRequest.Builder();

            // None adds no extra, leaving the rating to the ad service's default; otherwise the
            // enum name, for example "PG", is sent.
            if (maxAdContentRating != MaxAdContentRating.None)
                builder.AddExtra(MaxAdContentRatingName, maxAdContentRating.ToString());
            return builder.Build();
        }
    }
}
