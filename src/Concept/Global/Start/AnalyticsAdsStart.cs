/*
 * Builds, through SceneBuilder, the global analytics and ads objects and the privacy-policy
 * consent view, with their settings fixed at build time. Analytics gets its time-tracking helper,
 * two adapters and the manager with its event table. Ads gets its app and placement identifiers
 * and the rewarded zone name. The consent view gets its message and button labels.
 */
using System;
using System.Linq;
using Brarorix.Concept.Global.Ads;
using Brarorix.Concept.Global.Analytics;
using Brarorix.Concept.Global.PrivacyPolicy;
using UnityEngine;
using UnityEngine.UI;

namespace Brarorix.Concept.Global.Start
{
    /// <summary>
    /// The objects and data of analytics, ads and the privacy-policy consent.
    /// </summary>
    public static class AnalyticsAdsStart
    {
        public static void BuildInit(SceneBuilder builder)
        {
            var analytics = builder.Global("AnalyticsManager");
            // Kept in a variable so the manager below can be given this same helper.
            var timeTracking = builder.Add<AnalyticsTimeTrackingHelper>(analytics);
            builder.Add<FirebaseAnalyticsAdapter>(analytics);
            builder.Add<GoogleAnalyticsAdapter>(analytics);
            builder.Add<AnalyticsManager>(analytics, manager =>
            {
                manager.RelibleAnalyticsSendDeltaTime = 30;
                manager.AnalyticsReliableSendCount = 3;
                // Every AnalyticsEventType whose name starts with TimeInGame is appended without
                // being listed here. Substring(10) drops that ten-letter prefix, so a member
                // TimeInGame5 would send time_in_game_5. A new enum member with that prefix needs
                // no change in this method.
                manager.Events = new[]
                {
                    Event(AnalyticsEventType.PayingUser, "paying_user"),
                    Event(AnalyticsEventType.InAppOpen, "inapp_open"),
                    Event(AnalyticsEventType.InAppBuy, "inapp", "buy"),
                    Event(AnalyticsEventType.AdsFSStart, "ad", "fs_start"),
                    Event(AnalyticsEventType.AdsRWStart, "ad", "rw_start"),
                    Event(AnalyticsEventType.AdsRWCallback, "ad", "rw_result"),
                    Event(AnalyticsEventType.LevelStarted, "level", "started"),
                    Event(AnalyticsEventType.LevelComplited, "level", "completed")
                }.Concat(Enum.GetValues<AnalyticsEventType>().Where(type => type.ToString().StartsWith("TimeInGame"))
                    .Select(type => Event(type, "time_in_game_" + type.ToString().Substring(10)))).ToArray();
                SceneBuilder.Set(manager, "timeTrackingHelper", timeTracking);
            });

            builder.Add<AdsManager>(builder.Global("AdsManager"), ads =>
            {
                SceneBuilder.Set(ads, "unityAppIdAndroid", "1234567");
                SceneBuilder.Set(ads, "addMobAppIdAndroid", "ca-app-pub-0000000000000000~0000000000");
                SceneBuilder.Set(ads, "addMobBannerIdAndroid", "ca-app-pub-0000000000000000/0000001001");
                SceneBuilder.Set(ads, "addMobInterstitialIdAndroid", "ca-app-pub-0000000000000000/0000001002");
                SceneBuilder.Set(ads, "addMobRewardedIdAndroid", "ca-app-pub-0000000000000000/0000001003");
                SceneBuilder.Set(ads, "unityAdsRewardedZone", "rewardedVideo");
            });

            // The consent object holds the message text and the view. Its three buttons get their
            // labels through child Text components.
            var policy = builder.Object("PrivacyPolicyView", null, false, true);
            builder.Add<Text>(policy).text = "We use analytics and ads. Accept the privacy policy to play.";
            builder.Add<PrivacyPolicyView>(policy, view => SceneBuilder.Set(view, "policyLink", "https://example.com/privacy"));
            builder.Ui<Text>(policy.transform, "AcceptButton").text = "Accept";
            builder.Ui<Text>(policy.transform, "CloseButton").text = "Decline";
            builder.Ui<Text>(policy.transform, "PolicyLink").text = "Privacy policy";
        }

        private static AnalyticsEvent Event(AnalyticsEventType type, string eventName, string valueName = null)
        {
            // Name is the enum member's name. ValueName stays null when only an event name is
            // given, and Value starts empty.
            return new AnalyticsEvent { Name = type.ToString(), Type = type, EventName = eventName, ValueName = valueName, Value = "" };
        }
    }
}
