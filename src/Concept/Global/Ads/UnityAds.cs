/*
 * Wraps the Unity Ads Advertisement API. The constructor initializes it when an ID is given.
 * Interstitials use the default placement and rewarded ads use the configured zone, and each show
 * result is turned into an AdsResult before it reaches the optional callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Advertisements;

namespace Brarorix.Concept.Global.Ads {

    internal class UnityAds : AbstractAds {

        /// <summary>
        /// Maps each of the three show results one-to-one onto the shared AdsResult values.
        /// </summary>
        private static readonly Dictionary<ShowResult, AdsResult> ResultMap = new Dictionary<ShowResult, AdsResult> {
            {ShowResult.Failed, AdsResult.Failed},
            {ShowResult.Skipped, AdsResult.Skipped},
            {ShowResult.Finished, AdsResult.Finished}
        };

        private string unityAdsRewardedZone;

        /// <summary>
        /// A null or empty ID skips initialization; the zone is stored either way.
        /// </summary>
        public UnityAds(string id, string unityAdsRewardedZone) {
            if (!string.IsNullOrEmpty(id)) {
                Advertisement.Initialize(id);
            }
            this.unityAdsRewardedZone = unityAdsRewardedZone;
        }

        public void ShowInterstitial(Action<AdsResult> callback = null) {
            Advertisement.Show(new ShowOptions { resultCallback = delegate (ShowResult result) {
                if (callback != null)
                    callback(ResultMap[result]);
            } });
        }

        public bool IsInterstitialReady() {
            return Advertisement.IsReady();
        }

        public void RunRewardAds(Action<AdsResult> callback = null) {
            Advertisement.Show(unityAdsRewardedZone, new ShowOptions { resultCallback = delegate (ShowResult result) {
                if (callback != null)
                    callback(ResultMap[result]);
            } });
        }

        public bool IsRewardReady() {
            return Advertisement.IsReady(unityAdsRewardedZone);
        }
    }

}
