/*
 * Sells in-app products through Unity IAP and decides which ones the shop shows. PostResolved
 * reloads purchased ids and timed-offer expiry times from preferences, then starts Unity
 * purchasing; OnInitialized stores the controller, and Init rebuilds the per-tab lists with store
 * prices. Buy registers a one-shot result listener and starts the purchase. ProcessPurchase then
 * hands the product to HandlePurchase on the main thread, which grants rewards, records
 * non-consumables and raises the result event. Winning a round and returning to the menu unlocks
 * that round's timed reward.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brarorix.Concept.Common;
using Brarorix.Concept.Global.Analytics;
using Brarorix.Concept.Global.Ads;
using Brarorix.Concept.Global.Goods;
using Brarorix.Concept.Global.InfoStash;
using Brarorix.Concept.Global.LoadScene;
using Brarorix.Concept.Global.MainThread;
using Brarorix.Concept.Global.Preference;
using Brarorix.Concept.Global.TimeManager;
using Brarorix.Injectro.Core;
using UnityEngine;
using UnityEngine.Purchasing;
using KeysContainer = Brarorix.Concept.Global.KeysContainer;

namespace Brarorix.Concept.Global.IAPManager
{
    [Singleton]
    [PostResolveDependency(typeof(IPreferenceManager))]
    public class IAPManager : MonoBehaviour, IIAPManager, IPostResolved, IStoreListener
    {
        /// <summary>
        /// Compared against each loaded scene's name in OnSceneLoad to detect a return to the menu.
        /// </summary>
        [SerializeField] [SelectiveString("SceneNames")]
        private string menuSceneName;

        [SerializeField] private IAPDatabase iapDatabase;
        [Inject] private InjectroContext context;
        [Inject] private IGoodsManager goodsManager;
        [Inject] private IPreferenceManager preferenceManager;
        [Inject] private ITimeManager timeManager;
        [Inject] private ILoadSceneManager loadSceneManager;
        [Inject] private IInfoStashManager infoStashManager;
        [Inject] private IMainThreadExecutor mainThreadExecutor;
        [Inject] private IAdsManager adsManager;
        [Inject] private IAnalyticsManager analyticsManager;
        /// <summary>
        /// Null until OnInitialized; IsInitialized tests exactly this, and Buy refuses to purchase
        /// while it is null.
        /// </summary>
        private IStoreController storeController;
        private IList<SingleIAP> database;
        /// <summary>
        /// Before store initialization this holds only the Credits, Gems and Packages keys set in
        /// PostResolved; Init later replaces it with one key for every IAPViewTab value.
        /// </summary>
        private IDictionary<IAPViewTab, List<IAPInfo>> iapGroups;
        /// <summary>
        /// The list UpdateInApps walks to set availability; MissionCompleted also searches it for
        /// round rewards.
        /// </summary>
        private IList<IAPInfo> allIAPs;
        /// <summary>
        /// Saved ids of bought products whose GroupType is not None. Consumables are never added,
        /// so they stay purchasable.
        /// </summary>
        private List<string> purchasedInApps;
        private List<IAPInfo> newAvailableRewards = new List<IAPInfo>();
        /// <summary>
        /// Saved map from product id to the moment its level reward stops being offered. An id is
        /// added once and is never removed here.
        /// </summary>
        private IDictionary<string, DateTime> timedIAPsExpireTime;
        private EventController<IAPResultEvent> eventController;
        private Action onMissionCompleteAction;
        /// <summary>
        /// Set when MissionCompleted finishes, so a completion action registered afterwards runs at
        /// once instead of waiting for the next win.
        /// </summary>
        private bool newRewardsAlreadyUpdated;
        private DateTime lastAdsTime;

        /// <summary>
        /// Order matters here. iapGroups and database must exist before InitUnityIAP reads the
        /// database and before any early GetInAppsOfType falls back to LoadDefaultIAPs.
        /// eventController must also exist before Buy or the store callbacks raise events.
        /// </summary>
        public void PostResolved()
        {
            iapGroups = new Dictionary<IAPViewTab, List<IAPInfo>>
            {
                {IAPViewTab.Credits, new List<IAPInfo>()},
                {IAPViewTab.Gems, new List<IAPInfo>()},
                {IAPViewTab.Packages, new List<IAPInfo>()}
            };
            eventController = new EventController<IAPResultEvent>(loadSceneManager, true);
            database = iapDatabase.GetInAppDatabase();
            purchasedInApps = preferenceManager.LoadValue(KeysContainer.InAppKeys.PurchasedIAPs, new List<string>());
            timedIAPsExpireTime = preferenceManager.LoadValue(KeysContainer.InAppKeys.TimedIAPsExpireTime,
                new Dictionary<string, DateTime>());
            InitUnityIAP();
            loadSceneManager.AddListener(new LoadSceneEvent(), OnSceneLoad, EventContextType.Global);
            SetLastAdsTime(timeManager.GetCurrentDateTime());
        }

        public DateTime GetLastAdsTime()
        {
            return lastAdsTime;
        }

        public void SetLastAdsTime(DateTime time)
        {
            lastAdsTime = time;
        }

        /// <summary>
        /// Before initialization, or for an id already in purchasedInApps, the callback gets a
        /// default result with Success false and nothing is bought.
        /// </summary>
        public void Buy(string id, Action<IAPResultEvent> callback)
        {
            if (!IsInitialized())
            {
                callback.Invoke(new IAPResultEvent());
                return;
            }

            if (purchasedInApps.Contains(id))
            {
                callback.Invoke(new IAPResultEvent());
                return;
            }

            Action<IAPResultEvent> action = null;
            // The listener removes itself first, so it runs for exactly one result. The event
            // carries no product id, so that result is whichever purchase completes or fails next.
            action = (iapEvent) =>
            {
                RemoveListener(iapEvent, action);
                if (iapEvent.Success)
                {
                    var iap = iapDatabase.GetIAPById(id);
                    if (iap != null)
                    {
                        analyticsManager.SendEvent(AnalyticsEventType.InAppBuy, iap.AnalyticId);
                    }
                }
                
                callback.Invoke(iapEvent);
            };
            AddListener(new IAPResultEvent(), action);
            storeController.InitiatePurchase(id);
        }

        /// <summary>
        /// Before initialization, this falls back to price-less defaults, but only when the lists
        /// are missing. Availability is then recomputed, and the tab's Available entries are
        /// returned as a new list; a tab key absent from iapGroups throws KeyNotFoundException.
        /// </summary>
        public List<IAPInfo> GetInAppsOfType(IAPViewTab viewTab)
        {
            if (!IsInitialized())
            {
                if (iapGroups == null || allIAPs == null) LoadDefaultIAPs();
            }
            UpdateInApps();
            return iapGroups[viewTab].Where(i => i.Available).ToList();
        }

        /// <summary>
        /// Pairs with MissionCompleted. If a completion has already happened, the action runs now
        /// and the flag is cleared. Otherwise the action is stored, replacing any earlier one, and
        /// runs once on the next completion.
        /// </summary>
        public void SetMissionCompleteAction(Action action)
        {
            if (newRewardsAlreadyUpdated)
            {
                action.Invoke();
                newRewardsAlreadyUpdated = false;
                return;
            }
            onMissionCompleteAction = action;
        }

        public List<IAPInfo> GetNewAvailableRewards()
        {
            return newAvailableRewards;
        }

        public void RemoveRewardFromNewList(IAPInfo rewardInfo)
        {
            newAvailableRewards.Remove(rewardInfo);
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            Debug.LogError(error);
        }

        /// <summary>
        /// Returns Complete at once, so Unity IAP treats the purchase as finished; rewards are
        /// granted later, when the main-thread executor runs HandlePurchase.
        /// </summary>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            mainThreadExecutor.Run(() => { HandlePurchase(e); });
            return PurchaseProcessingResult.Complete;
        }

        /// <summary>
        /// A default event has Success false, which tells the pending Buy listener that the
        /// purchase failed.
        /// </summary>
        public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
        {
            eventController.RaiseEvent(new IAPResultEvent());
            Debug.LogError(p);
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            storeController = controller;
            Init();
        }

        public void AddListener(IAPResultEvent baseEvent, Action<IAPResultEvent> action,
            EventContextType eventContextType = EventContextType.Scene)
        {
            eventController.AddListener(baseEvent, action, eventContextType);
        }

        public void RemoveListener(IAPResultEvent baseEvent, Action<IAPResultEvent> action,
            EventContextType eventContextType = EventContextType.Scene)
        {
            eventController.RemoveListener(baseEvent, action, eventContextType);
        }

        private bool IsInitialized()
        {
            return !ReferenceEquals(null, storeController);
        }

        private void OnSceneLoad(SceneEvent se)
        {
            // && binds tighter than ||, so this reads as (menu scene and round won) or (test
            // context and scene name null).
            if (se.Scene.name == menuSceneName &&
                    infoStashManager.GetRoundStatus() == RoundStatus.Win ||
                context.IsTest() && se.Scene.name == null)
                MissionCompleted(infoStashManager.GetRoundID());
        }

        /// <summary>
        /// Unlocks the timed reward tied to this round. Example: an entry with RequiredRoundId 3
        /// and AvailableTime 3600 gets an expiry one hour from now when round 3 is won; the expiry
        /// is saved and the entry is queued in newAvailableRewards. Only the first matching entry
        /// is used, and an id already in timedIAPsExpireTime is skipped, so replaying the round
        /// never renews the offer.
        /// </summary>
        private void MissionCompleted(int round)
        {
            if (allIAPs == null)
            {
                LoadDefaultIAPs();
            }

            var missionCompletedIAP = allIAPs.FirstOrDefault(i => i.RequiredRoundId == round);
            if (missionCompletedIAP == null || timedIAPsExpireTime.ContainsKey(missionCompletedIAP.Id)) return;

            missionCompletedIAP.ExpireTime = timeManager.GetCurrentDateTime()
                .AddSeconds(missionCompletedIAP.AvailableTime);
            timedIAPsExpireTime.Add(missionCompletedIAP.Id, missionCompletedIAP.ExpireTime);
            preferenceManager.SaveValue(KeysContainer.InAppKeys.TimedIAPsExpireTime, timedIAPsExpireTime);
            newAvailableRewards.Add(missionCompletedIAP);
            if (onMissionCompleteAction != null)
            {
                onMissionCompleteAction();
                onMissionCompleteAction = null;
            }

            UpdateInApps();
            newRewardsAlreadyUpdated = true;
        }

        /// <summary>
        /// Each entry becomes two separate IAPInfo objects: one in allIAPs and one in its tab list,
        /// preset to Available = true. UpdateInApps therefore changes only the allIAPs copies. Each
        /// entry's VewTab must be a key already in iapGroups.
        /// </summary>
        private void LoadDefaultIAPs()
        {
            allIAPs = new List<IAPInfo>();
            for (var i = 0; i < database.Count; i++)
            {
                allIAPs.Add(new IAPInfo(database[i]));
                var group = iapGroups[database[i].VewTab];
                group.Add(new IAPInfo(database[i]) {Available = true});
            }
        }

        private void InitUnityIAP()
        {
            //Initialize Unity IAP 
            var module = StandardPurchasingModule.Instance();
            // Test contexts and debug builds always use Unity's fake store, so no real payment is
            // made there.
            if (context.IsTest() || Debug.isDebugBuild)
                module.useFakeStoreAlways = true;
            var builder = ConfigurationBuilder.Instance(module);

            foreach (var iap in database)
            {
                // GroupType None gives a consumable that can be bought repeatedly, and every other
                // group is non-consumable. The same id doubles as the Google Play product id.
                builder.AddProduct(iap.Id, iap.GroupType == IAPGroupType.None ? ProductType.Consumable : ProductType.NonConsumable,
                    new IDs
                    {
                        {iap.Id, GooglePlay.Name}
                    });
            }

            UnityPurchasing.Initialize(this, builder);
        }

        /// <summary>
        /// Runs on the main thread. Each configured reward goes to the goods manager, and
        /// non-consumable ids are recorded and saved. Ads are switched off for any purchase, and
        /// availability is recomputed before the success event reaches the Buy listener.
        /// </summary>
        private void HandlePurchase(PurchaseEventArgs e)
        {
            var bundle = e.purchasedProduct.definition.id;
            var iap = iapDatabase.GetIAPById(bundle);

            var rewardList = iap.RewardList;
            rewardList.ForEach(i => goodsManager.GiveUniversalReward(i.RewardType, i.RewardCountOrId));
            if (iap.GroupType != IAPGroupType.None)
            {
                purchasedInApps.Add(bundle);
                preferenceManager.SaveValue(KeysContainer.InAppKeys.PurchasedIAPs, purchasedInApps);
            }
            adsManager.MakeAdsFree();
            UpdateInApps();
            eventController.RaiseEvent(new IAPResultEvent
            {
                RewardList = rewardList,
                Success = true
            });
        }

        /// <summary>
        /// Rebuilds the lists from store data, creating a tab for every IAPViewTab value even when
        /// it is empty. Products the store does not know are skipped with a warning. Here a single
        /// IAPInfo object sits in both allIAPs and its tab list, so UpdateInApps changes show up in
        /// GetInAppsOfType.
        /// </summary>
        private void Init()
        {
            iapGroups = new Dictionary<IAPViewTab, List<IAPInfo>>();
            allIAPs = new List<IAPInfo>();
            foreach (IAPViewTab value in Enum.GetValues(typeof(IAPViewTab)))
            {
                var tabList = new List<IAPInfo>();
                for (int i = 0, c = database.Count; i < c; i++)
                {
                    var inApp = database[i];
                    if (inApp.VewTab != value) continue;
                    var product = storeController.products.WithID(inApp.Id);
                    if (product == null)
                    {
                        Debug.LogWarningFormat("InApp {0} doesnt exist in GoogleConsole", inApp.Id);
                        continue;
                    }

                    var infoInApp = new IAPInfo(inApp)
                    {
                        Price = product.metadata.localizedPriceString
                    };
                    allIAPs.Add(infoInApp);
                    tabList.Add(infoInApp);
                }

                iapGroups.Add(value, tabList);
            }

            UpdateInApps();
        }

        /// <summary>
        /// A GroupType outside the four handled values throws ArgumentOutOfRangeException.
        /// </summary>
        private void UpdateInApps()
        {
            if (allIAPs == null) LoadDefaultIAPs();
            for (int i = 0; i < allIAPs.Count; i++)
            {
                var cur = allIAPs[i];
                switch (cur.GroupType)
                {
                    case IAPGroupType.None:
                        cur.Available = true;
                        break;
                    case IAPGroupType.OneTimeOffer:
                        cur.Available = OneTimeOfferCheck(cur);
                        break;
                    case IAPGroupType.FirstTimePurchase:
                        cur.Available = FirstTimePurchaseCheck(cur);
                        break;
                    case IAPGroupType.LevelReward:
                        cur.Available = LevelRewardCheck(cur);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        private bool RequiredInAppCheck(IAPInfo cur)
        {
            // A null or empty RequiredIap means there is no prerequisite.
            return string.IsNullOrEmpty(cur.RequiredIap) || purchasedInApps.Contains(cur.RequiredIap);
        }

        /// <summary>
        /// Example: with an expiry of 12:00, the reward is available at 11:59 but not at 12:00,
        /// since the comparison is strict. An id with no saved expiry is never available.
        /// </summary>
        private bool LevelRewardCheck(IAPInfo cur)
        {
            var currentTime = timeManager.GetCurrentDateTime();
            DateTime expireTime;
            return !purchasedInApps.Contains(cur.Id) &&
                   (timedIAPsExpireTime.TryGetValue(cur.Id,out expireTime) && expireTime > currentTime);
        }

        private bool FirstTimePurchaseCheck(IAPInfo cur)
        {
            return !purchasedInApps.Contains(cur.Id);
        }

        /// <summary>
        /// Requires both conditions: this product is not yet bought, and any required product has
        /// already been bought.
        /// </summary>
        private bool OneTimeOfferCheck(IAPInfo cur)
        {
            return !purchasedInApps.Contains(cur.Id) && RequiredInAppCheck(cur);
        }
    }
}
