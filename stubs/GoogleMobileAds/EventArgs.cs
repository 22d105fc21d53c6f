// Plain stand-in of the AdMob SDK (GoogleMobileAds.Api): the event argument types of its ad events.
using System;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Raised with OnAdFailedToLoad.
    /// </summary>
    public class AdFailedToLoadEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Raised with OnAdRewarded of a rewarded video.
    /// </summary>
    public class Reward : EventArgs
    {
    }

    /// <summary>
    /// Argument type of the native-template loader events (GoogleMobileAds.Common.IAdLoaderClient).
    /// Nothing in the game raises or reads it.
    /// </summary>
    public class CustomNativeEventArgs : EventArgs
    {
    }
}
