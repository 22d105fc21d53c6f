/*
 * Declares the analytics event codes, an internal adapter with three SendEvent overloads, and the
 * public manager bean. The manager sends an AnalyticsEventType, optionally with a string value,
 * through plain or Reliable variants.
 */
using Brarorix.Injectro.Core;

namespace Brarorix.Concept.Global.Analytics
{
    /// <summary>
    /// Every member has an explicit value, and the values do not follow declaration order.
    /// </summary>
    public enum AnalyticsEventType
	{
		Disabled = 0,
		
        //common
        Played10Seconds = 1,
        SessionStart = 2,
		SessionAlive = 3,
        RetentionDay0 = 4,
        RetentionDay1 = 5,
        RetentionDay7 = 6,
        RetentionDay30 = 7,
        RetentionUserReturn = 8,
        InAppOpen = 9,
        PayingUser = 10,
        InAppBuy = 11,
        AdsFSStart = 12,
		AdsRWStart = 13,
		AdsRWCallback = 14,
		LevelComplited = 15,
		
		/// <summary>
		/// A new member with no initializer takes the previous value plus one, so adding one after
		/// LevelComplited = 15 would get 16 and collide with TimeInGame20s.
		/// </summary>
		LevelStarted = 100,

        /// <summary>
        /// The values used are 16 through 29, so the next free small code is 31.
        /// </summary>
        TimeInGame20s = 16,
        TimeInGame1m = 17,
        TimeInGame2m = 26,
        TimeInGame3m = 27,
        TimeInGame5m = 18,
        TimeInGame7m = 28,
        TimeInGame10m = 29,
        TimeInGame15m = 19,
        TimeInGame30m = 20,
        TimeInGame1h = 21,
        TimeInGame2h = 22,
        TimeInGame8h = 23,
        TimeInGame24h = 24,
        TimeInGame48h = 25,

		//tutorial, menu
		TutMenu = 30,

		AudienceNumber = 40
    }
	
	internal interface IAnalyticsAdapter
	{
        void Init();
		void SendEvent(string eventName, string valueName, string value);
		void SendEvent(string eventName, string valueName, int value);
		void SendEvent(string eventName);
	}

	public interface IAnalyticsManager : IPostResolved, IBean
	{
		void SendEvent(AnalyticsEventType type);
		void SendEvent(AnalyticsEventType type, string eventValue);
		void SendEventReliable(AnalyticsEventType type);
		void SendEventReliable(AnalyticsEventType type, string eventValue);
	}
}
