/*
 * View contract for the purchase screen. The screen opens on a tab and lists the purchases. Each
 * tab has an ad item whose click callback gets the tab and its rewards, plus that item's readiness
 * and timer. Purchases get timers by id.
 */
using System;
using System.Collections.Generic;
using Brarorix.Concept.Common.BaseUIClasses;
using Brarorix.Concept.Global.IAPManager;

namespace Brarorix.Concept.Menu.IAP
{
    public interface IIAPView : IView
    {
        void Open(IAPViewTab tab);
        void SetAdsItem(IAPViewTab viewTab, Action<IAPViewTab, List<IAPReward>> onClick);
        void SetIAPs(IList<IAPInfo> inappList);
        void SetSelectedTab(IAPViewTab viewTab);
        void SetTimer(string id, TimeSpan time);
        void SetAdsReady(IAPViewTab viewTab, bool isReady);
        void SetAdsTimer(IAPViewTab viewTab, TimeSpan time);
    }
}
