// Plain stand-in of the AdMob SDK (GoogleMobileAds.Api): MobileAds, the SDK's entry point.
namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Initialisation of the ad SDK. Nothing is contacted; the call is only logged.
    /// </summary>
    public static class MobileAds
    {
        public static void Initialize(string appId)
        {
            UnityEngine.Debug.Log("AdMob: initialised with app id " + appId);
        }

        /// <summary>
        /// iOS only in the real SDK; nothing pauses here, so the call has no effect.
        /// </summary>
        public static void SetiOSAppPauseOnBackground(bool pause)
        {
        }
    }
}
