// Plain stand-in of the AdMob SDK (GoogleMobileAds.Api): the switches a test sets to steer it.
// Not an SDK type; it exists only so tests can make AdMob loads fail.
namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Test switches of the AdMob stand-in.
    /// </summary>
    public static class AdMobStandIn
    {
        /// <summary>
        /// When true, the network has no ad to give: every LoadAd (banner, interstitial,
        /// rewarded video) fails, raising OnAdFailedToLoad and
        /// leaving the ad not loaded; and a Show of an interstitial or rewarded video that finds
        /// nothing loaded reports the same failure (OnAdFailedToLoad) instead of doing nothing.
        /// When false (the default), every LoadAd succeeds and raises OnAdLoaded, and a Show
        /// that finds nothing loaded does nothing (as the SDK does).
        /// Results are raised synchronously, inside the LoadAd or Show call.
        /// </summary>
        public static bool FailLoads { get; set; }

        /// <summary>
        /// Back to the start state: loads succeed and <see cref="RewardBasedVideoAd.Instance"/>
        /// is a fresh instance with no subscribers and nothing loaded.
        /// </summary>
        public static void Reset()
        {
            FailLoads = false;
            RewardBasedVideoAd.ResetInstance();
        }

        /// <summary>
        /// Answers one load: null when it succeeds, otherwise the failure's event arguments.
        /// </summary>
        internal static AdFailedToLoadEventArgs TryLoad(string what, string adUnitId)
        {
            if (FailLoads)
            {
                UnityEngine.Debug.Log("AdMob: " + what + " " + adUnitId + " failed to load");
                return Failure();
            }
            UnityEngine.Debug.Log("AdMob: " + what + " " + adUnitId + " loaded");
            return null;
        }

        /// <summary>
        /// Answers a Show that finds nothing loaded: null (nothing happens) unless loads fail,
        /// then the failure's event arguments.
        /// </summary>
        internal static AdFailedToLoadEventArgs ShowWithNothingLoaded(string what, string adUnitId)
        {
            if (FailLoads)
            {
                UnityEngine.Debug.Log("AdMob: " + what + " " + adUnitId + " has no ad to show: failed");
                return Failure();
            }
            UnityEngine.Debug.Log("AdMob: " + what + " " + adUnitId + " is not loaded; nothing shown");
            return null;
        }

        private static AdFailedToLoadEventArgs Failure()
        {
            return new AdFailedToLoadEventArgs();
        }
    }
}
