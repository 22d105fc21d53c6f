/*
 * Declares the in-app purchase bean. Buy reports through an IAPResultEvent callback, and the bean
 * also lists offers per tab, tracks new rewards, and stores the last ads time.
 */
using Brarorix.Concept.Common;
using Brarorix.Injectro.Core;
using System;
using System.Collections.Generic;

namespace Brarorix.Concept.Global.IAPManager
{
    /// <summary>
    /// Each of these three enums has 0 as its first value, so an unset field reads as Disabled,
    /// Credits or None.
    /// </summary>
    public enum SpecialOfferType { Disabled = 0, GreenBg = 100, YellowBg = 200, BlueBg = 300 }
    public enum IAPViewTab { Credits = 0, Gems = 100, Packages = 200 }
    public enum IAPGroupType { None = 0, OneTimeOffer = 100, FirstTimePurchase = 200, LevelReward = 300 }

    public interface IIAPManager : IBean, IEventController<IAPResultEvent>
    {
        void Buy(string id, Action<IAPResultEvent> callback);
        List<IAPInfo> GetInAppsOfType(IAPViewTab viewTab);
        void SetMissionCompleteAction(Action action);
        List<IAPInfo> GetNewAvailableRewards();
        void RemoveRewardFromNewList(IAPInfo rewardInfo);
        DateTime GetLastAdsTime();
        void SetLastAdsTime(DateTime time);
    }
}
