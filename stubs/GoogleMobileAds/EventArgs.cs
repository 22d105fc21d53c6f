// Plain stand-in of the AdMob SDK (GoogleMobileAds.Api): the event argument types of its ad events.
using System;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Raised with OnAdFailedToLoad; Message says why no ad came.
    /// </summary>
    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    /// <summary>
    /// Raised with OnAdRewarded of a rewarded video: the reward's type and amount.
    /// </summary>
    public class Reward : EventArgs
    {
        public string Type { get; set; }

        public double Amount { get; set; }
    }

    /// <summary>
    /// Argument type of the native-template loader events (GoogleMobileAds.Common.IAdLoaderClient).
    /// Nothing in the game raises or reads it.
    /// </summary>
    public class CustomNativeEventArgs : EventArgs
    {
    }
}
