/*
 * Declares the ads bean, covering the banner toggle, interstitials, rewarded ads and an ads-free
 * switch. RunRewardAds takes an optional callback that defaults to null.
 */
using Brarorix.Injectro.Core;
using System;

namespace Brarorix.Concept.Global.Ads
{
    /// <summary>
    /// The spaced values leave room between results: Failed is 0, Skipped is 100 and Finished is
    /// 200.
    /// </summary>
    public enum AdsResult {Failed = 0, Skipped = 100, Finished = 200}

    public interface IAdsManager : IBean
    {
        void ToggleBanner(bool show);

        void ShowInterstitial();
        bool IsInterstitialReady();

        void RunRewardAds(Action<AdsResult> callback = null);
        bool IsRewardReady();

        void MakeAdsFree();
    }
}
