/*
 * Exercises analytics and ads on a started game through the IAnalyticsManager and IAdsManager
 * beans, advancing game time with EngineHost and reading results from the lines
 * DummyAnalyticsAdapter logs, the events FirebaseAnalytics records, and console output. SetUp
 * splices the dummy adapter into AnalyticsManager's adapters, so every event sent to the adapters
 * is also countable. Tests that call Restart run TakeBeans again, so the fields and the dummy
 * adapter belong to the restarted game. TearDown resets AdMobStandIn, so a failing-load setting
 * never carries into the next test.
 */
using System;
using System.IO;
using System.Linq;
using Brarorix.Concept.Global.Ads;
using Brarorix.Concept.Global.Analytics;
using Brarorix.Concept.Global.Start;
using Brarorix.Injectro.Core;
using Firebase.Analytics;
using GoogleMobileAds.Api;
using NUnit.Framework;
using UnityEngine;

namespace Brarorix.Tests.AnalyticsAds
{
    public class AnalyticsAdsTest : GameTest
    {
        private IAnalyticsManager analytics;
        private IAdsManager ads;
        /// <summary>
        /// Set by the ad callbacks; null means the callback has not run yet.
        /// </summary>
        private AdsResult? result;

        [SetUp]
        public void TakeBeans()
        {
            analytics = SceneContext.Instance.GetBean<IAnalyticsManager>();
            ads = SceneContext.Instance.GetBean<IAdsManager>();
            result = null;
            // A test adapter beside Firebase's and Google's, reading what every adapter receives.
            var manager = Find<AnalyticsManager>();
            // The component must be added and initialised before GetComponents runs, or the array
            // written into the private "adapters" field would lack it.
            manager.gameObject.AddComponent<DummyAnalyticsAdapter>().Init();
            SceneBuilder.Set(manager, "adapters", manager.GetComponents<IAnalyticsAdapter>());
        }

        [TearDown]
        public void ResetAds()
        {
            AdMobStandIn.Reset();
        }

        /// <summary>
        /// Counts exact matches, prefix included, so an event sent twice or with other parameters
        /// gives a wrong count.
        /// </summary>
        private static int Count(string line) => DummyAnalyticsAdapter.LogList.Count(l => l == "DummyAnalyticsAdapter: " + line);

        [Test]
        public void EventReachesEveryAdapterWithItsConfiguredNames()
        {
            analytics.SendEvent(AnalyticsEventType.InAppBuy, "gems_100");
            analytics.SendEvent(AnalyticsEventType.InAppOpen);

            // The dummy adapter gets the configured names and the parameter as separate parts,
            // while Firebase gets one joined name, "inapp_buy_gems_100".
            Assert.AreEqual(1, Count("inapp, buy, gems_100"));
            Assert.AreEqual(1, Count("inapp_open"));
            CollectionAssert.IsSubsetOf(new[] { "inapp_buy_gems_100", "inapp_open" }, FirebaseAnalytics.LoggedEvents);
        }

        [Test]
        public void ReliableEventIsResentOnEachRoundThenDropped()
        {
            analytics.SendEventReliable(AnalyticsEventType.InAppOpen);
            // 150 s is well past the last resend round, so a fifth send, had the event not been
            // dropped, would be counted.
            EngineHost.RunSeconds(150);

            // Once at once, then on three resend rounds 30 s apart.
            Assert.AreEqual(4, Count("inapp_open"));
        }

        [Test]
        public void PlayTimeMilestoneIsSentOnceItsCutoffPasses()
        {
            // 19 s then 2 s straddles the 20 s cutoff: nothing before it, exactly one send at 21
            // s.
            EngineHost.RunSeconds(19);
            Assert.AreEqual(0, Count("time_in_game_20s"));
            EngineHost.RunSeconds(2);
            Assert.AreEqual(1, Count("time_in_game_20s"));
        }

        [Test]
        public void RewardedAdFinishesOnTheMainThreadThenWaitsForItsCooldown()
        {
            Assert.IsFalse(ads.IsRewardReady());
            EngineHost.RunSeconds(121);
            Assert.IsTrue(ads.IsRewardReady());

            ads.RunRewardAds(r => result = r);
            // The callback does not run inside RunRewardAds but on the next frame.
            Assert.IsNull(result);
            EngineHost.Frame();
            Assert.AreEqual(AdsResult.Finished, result);
            Assert.AreEqual(1, Count("ad, rw_start, 1003"));
            Assert.AreEqual(1, Count("ad, rw_result, 1003"));

            // A second run right away falls in the cooldown: its callback is not called and the ad
            // stays not ready.
            result = null;
            ads.RunRewardAds(r => result = r);
            EngineHost.Frame();
            Assert.IsNull(result);
            Assert.IsFalse(ads.IsRewardReady());
        }

        [Test]
        public void AdMobFailingThreeLoadsFallsBackToUnityAds()
        {
            // Set before Restart so the loads made while the game starts already fail.
            AdMobStandIn.FailLoads = true;
            Restart();
            TakeBeans();
            EngineHost.RunSeconds(121);
            // Two loads failed at start; the show that finds nothing is the third failure.
            Assert.IsFalse(ads.IsInterstitialReady());
            ads.ShowInterstitial();
            EngineHost.RunSeconds(121);

            // After another 121 s the next show logs one start line with 4567, beside the single
            // line with 1002.
            Assert.IsTrue(ads.IsInterstitialReady());
            ads.ShowInterstitial();
            Assert.AreEqual(1, Count("ad, fs_start, 1002"));
            Assert.AreEqual(1, Count("ad, fs_start, 4567"));
        }

        [Test]
        public void AdMobInterstitialThatFailedToLoadGivesWayToTheLoadedBackgroundOne()
        {
            // The first show's background request fails; the second show makes that ad the current one.
            EngineHost.RunSeconds(121);
            AdMobStandIn.FailLoads = true;
            ads.ShowInterstitial();
            // Cleared straight after the show, so only the request that show started fails.
            AdMobStandIn.FailLoads = false;
            EngineHost.RunSeconds(121);
            ads.ShowInterstitial();
            EngineHost.RunSeconds(121);
            Assert.IsFalse(ads.IsInterstitialReady());

            // Its failure, reported when a show finds no ad, rotates it out.
            AdMobStandIn.FailLoads = true;
            ads.ShowInterstitial();
            AdMobStandIn.FailLoads = false;
            EngineHost.RunSeconds(121);
            Assert.IsTrue(ads.IsInterstitialReady());
        }

        [Test]
        public void AdsFreeStopsInterstitialsAndBannersButNotRewardedAdsAndPersists()
        {
            StringAssert.Contains("banner SmartBanner shown", Output(() => ads.ToggleBanner(true)));
            ads.ToggleBanner(false);
            ads.MakeAdsFree();
            // After MakeAdsFree the banner call prints no "shown" line.
            StringAssert.DoesNotContain("shown", Output(() => ads.ToggleBanner(true)));

            EngineHost.RunSeconds(121);
            Assert.IsFalse(ads.IsInterstitialReady());
            ads.ShowInterstitial();
            Assert.AreEqual(0, Count("ad, fs_start, 1002"));
            ads.RunRewardAds(r => result = r);
            EngineHost.Frame();
            Assert.AreEqual(AdsResult.Finished, result);

            // Cleared before Restart so "paying_user" must come from the restarted game; the
            // interstitial staying not ready there shows ads-free was kept.
            FirebaseAnalytics.ClearLoggedEvents();
            Restart();
            TakeBeans();
            EngineHost.RunSeconds(121);
            Assert.IsFalse(ads.IsInterstitialReady());
            CollectionAssert.Contains(FirebaseAnalytics.LoggedEvents, "paying_user");
        }

        /// <summary>
        /// Swaps Console.Out for a StringWriter; the finally restores the previous writer even when
        /// the action throws.
        /// </summary>
        private static string Output(Action action)
        {
            var console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }
    }
}
