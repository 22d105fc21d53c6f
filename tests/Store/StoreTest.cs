/*
 * Exercises the store, its ad tile, the one-time offer and the gun shop through their views,
 * checking shown prices, money, crystals, rewards, saved preferences and analytics events.
 * Currency is read and set through the goods manager. The store manager and its controller read
 * time from a substituted clock that returns the now field, so a test moves time just by changing
 * that field. UseClock must run after those objects exist and is called again after the menu scene
 * is reloaded; Prices reads whatever the open tab shows at that moment.
 */
using System;
using System.Linq;
using Brarorix.Concept.Global.DailyTasks;
using Brarorix.Concept.Global.Goods;
using Brarorix.Concept.Global.IAPManager;
using Brarorix.Concept.Global.InfoStash;
using Brarorix.Concept.Global.LoadScene;
using Brarorix.Concept.Global.Preference;
using Brarorix.Concept.Global.Start;
using Brarorix.Concept.Global.TimeManager;
using Brarorix.Concept.Menu.DailyReward;
using Brarorix.Concept.Menu.Energy;
using Brarorix.Concept.Menu.GunShop;
using Brarorix.Concept.Menu.IAP;
using Brarorix.Concept.Menu.Missions;
using Brarorix.Concept.Menu.OneTimeOffer;
using Brarorix.Concept.Menu.Reward;
using Brarorix.Concept.Menu.Upgrade;
using Brarorix.Concept.Menu.YesOrNoDialog;
using Brarorix.Concept.Round.Inventory;
using Firebase.Analytics;
using NSubstitute;
using NUnit.Framework;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Brarorix.Tests.Store
{
    public class StoreTest : GameTest
    {
        /// <summary>
        /// Shared by every clock made in one test; it stays default until UseClock first runs.
        /// </summary>
        private DateTime now;

        /// <summary>
        /// Properties, not fields: each use calls Find again, so objects found after a restart or
        /// scene load are the ones used.
        /// </summary>
        private static IGoodsManager Goods => Find<IGoodsManager>();
        private static IAPView Store => Find<IAPView>();
        private static YesOrNoPopupView Dialog => Find<YesOrNoPopupView>();

        private static string[] Prices()
        {
            // GetComponentsInChildren skips inactive items and keeps hierarchy order, so the array
            // lists only shown products, top to bottom.
            return Store.GetComponentsInChildren<IAPItem>().Select(item => item.PriceComponent.text).ToArray();
        }

        /// <summary>
        /// The store and its controller read the time from a clock the test moves.
        /// </summary>
        private void UseClock()
        {
            // Only the first call takes the real time, so a later call keeps any time already
            // moved.
            if (now == default)
                now = DateTime.Now;
            var clock = Substitute.For<ITimeManager>();
            // The lambda reads the field on every call, so later changes to now move the clock
            // with no new stubbing.
            clock.GetCurrentDateTime().Returns(_ => now);
            // The manager and the controller get the same substitute in their timeManager field,
            // so both see one time.
            SceneBuilder.Set(Find<IAPManager>(), "timeManager", clock);
            SceneBuilder.Set(Find<IAPUIController>(), "timeManager", clock);
        }

        [Test]
        public void TabShowsAvailableProductsByWeightWithOfferCountdowns()
        {
            var stash = Find<IInfoStashManager>();
            stash.SetRoundID(GoodsStart.LevelRewardRoundId);
            UseClock();
            foreach (var status in new[] { RoundStatus.Lose, RoundStatus.Win })
            {
                // Checked before each status is set, so the pass after the lost round must still
                // find nothing new.
                CollectionAssert.IsEmpty(Find<IIAPManager>().GetNewAvailableRewards(), "opened by a won round only");
                stash.SetRoundStatus(status);
                Find<ILoadSceneManager>().LoadSceneAsync(GameStart.MenuSceneName, LoadSceneMode.Single, false);
                EngineHost.RunFrames(2);
            }
            Assert.AreEqual("lvl_reward", Find<IIAPManager>().GetNewAvailableRewards().Single().Id);
            // Called again after the menu loads, so the objects found from here on read the test
            // clock.
            UseClock();
            // The level reward's weight is set to zero, and the packages tab below still lists it
            // first.
            UnityEngine.Object.FindObjectOfType<IAPDatabase>().GetIAPById("lvl_reward").Weight = 0;

            Store.Open(IAPViewTab.Gems);
            CollectionAssert.AreEqual(new[] { "$1.99" }, Prices());
            Store.PackagesButtonClicked();
            CollectionAssert.AreEqual(new[] { "$4.99", "$2.99" }, Prices(), "level reward, then starter pack; no gun offer");
            var timer = Store.GetComponentsInChildren<IAPItem>()[0].TimerComponent;
            // The level-reward offer opens with one hour on its countdown.
            Assert.AreEqual("01:00:00", timer.text);

            now = now.AddMinutes(30);
            EngineHost.RunSeconds(1.1f);
            Assert.AreEqual("00:30:00", timer.text);
            // 30 + 31 = 61 minutes passes that hour, so the level reward leaves and only the
            // starter pack stays.
            now = now.AddMinutes(31);
            EngineHost.RunSeconds(1.1f);
            CollectionAssert.AreEqual(new[] { "$2.99" }, Prices());
        }

        [Test]
        public void ProductBoughtOnlyWhenPaid()
        {
            var money = Goods.Money;
            Store.Open(IAPViewTab.Packages);
            // Clicked with no pointer data; before MakeStorePay the click must buy nothing at all.
            Store.GetComponentsInChildren<IAPItem>().Single().OnPointerClick(null);
            EngineHost.RunFrames(1);
            Assert.AreEqual(money, Goods.Money);
            Assert.IsFalse(Find<IRewardView>().GetGameObject().activeSelf);
            Assert.IsFalse(Find<IPreferenceManager>().LoadValue("IsAdsFree", false));
            Assert.AreEqual(10, Find<IEnergyManager>().GetEnergyMaxCount());

            // From here purchases complete, so the same click adds 10000 money, the ad-free flag,
            // two more max energy and the starter analytics event.
            MakeStorePay();
            Store.GetComponentsInChildren<IAPItem>().Single().OnPointerClick(null);
            EngineHost.RunFrames(1);
            Assert.AreEqual(money + 10000, Goods.Money);
            Assert.AreEqual(3, Find<RewardView>().GetComponentsInChildren<RewardUIInfo>().Length, "the popup shows the three rewards");
            Assert.IsTrue(Find<IPreferenceManager>().LoadValue("IsAdsFree", false));
            Assert.AreEqual(12, Find<IEnergyManager>().GetEnergyMaxCount());
            CollectionAssert.Contains(FirebaseAnalytics.LoggedEvents, "inapp_buy_starter");
            CollectionAssert.AreEqual(new[] { "$3.99" }, Prices(), "the starter pack gone, the gun offer opened");
            Find<IRewardView>().Close();
            Store.GetComponentsInChildren<IAPItem>().Single().OnPointerClick(null);
            EngineHost.RunFrames(1);
            // The gun offer gives weapon 3 and shows the reward popup again after it was closed.
            Assert.IsTrue(Goods.GetBoughtWeapons().Any(w => w.ID == 3));
            Assert.IsTrue(Find<IRewardView>().GetGameObject().activeSelf);

            EngineHost.RunSeconds(5);
            // The energy cap and the empty packages tab must survive the restart, so both
            // purchases are kept.
            Restart();
            Assert.AreEqual(12, Find<IEnergyManager>().GetEnergyMaxCount());
            Store.Open(IAPViewTab.Packages);
            CollectionAssert.IsEmpty(Prices());
            MakeStorePay();
            // The result callback is ignored; only the final money check shows whether the starter
            // paid out again.
            Find<IIAPManager>().Buy("starter", e => { });
            Store.Open(IAPViewTab.Credits);
            Store.GetComponentInChildren<IAPItem>().OnPointerClick(null);
            EngineHost.RunFrames(1);
            Store.GetComponentInChildren<IAPItem>().OnPointerClick(null);
            EngineHost.RunFrames(1);
            // Money rises from 10000 to 20000 above the start across the repeated starter buy and
            // the two credit clicks.
            Assert.AreEqual(money + 20000, Goods.Money, "the money kept, the starter pack not sold again, credits sold twice");
        }

        [Test]
        public void AdTileAsksThenRewardsAtMostOnceInTenSeconds()
        {
            EngineHost.RunSeconds(121);
            UseClock();
            now = now.AddSeconds(10);
            var money = Goods.Money;
            Store.Open(IAPViewTab.Credits);
            var tile = Store.GetComponentInChildren<RewardAdsItem>();
            Assert.AreEqual("CreditsAds", tile.name);

            tile.ItemClick();
            Assert.IsTrue(Dialog.gameObject.activeSelf);
            // The first button accepts the ad offer; the reward is checked only after two frames
            // have run.
            Dialog.FirstButtonClicked();
            EngineHost.RunFrames(2);
            Assert.AreEqual(money + 200, Goods.Money);
            Assert.IsTrue(Find<IRewardView>().GetGameObject().activeSelf);
            Assert.AreEqual(1, Find<IDailyTasksManager>().GetCurrentTasks().First(t => t.TaskType == DailyTaskType.WatchVideo).CurrentCount);

            EngineHost.RunSeconds(121);
            // 9 seconds after the reward is inside the 10-second gap, so no dialog; 9 + 2 = 11
            // seconds is past it and the dialog opens.
            now = now.AddSeconds(9);
            tile.ItemClick();
            Assert.IsFalse(Dialog.gameObject.activeSelf, "the ad is ready again, but 10 seconds have not passed");
            now = now.AddSeconds(2);
            tile.ItemClick();
            Assert.IsTrue(Dialog.gameObject.activeSelf);
        }

        [Test]
        public void OneTimeOfferSellsAtItsDiscountForCrystals()
        {
            var offer = Find<OneTimeOfferView>();
            offer.OpenForWeapon(3);
            var texts = offer.GetComponentsInChildren<UnityEngine.UI.Text>().ToDictionary(t => t.name, t => t.text);
            // The discount text shows a negative number, so it is negated: a shown −20 gives 20
            // and a new price of 200 − 2·20 = 160.
            var discount = -int.Parse(texts["Discount"]);
            var price = int.Parse(texts["NewPrice"]);
            CollectionAssert.Contains(new[] { 10, 20, 30 }, discount);
            Assert.AreEqual("200", texts["OldPrice"]);
            Assert.AreEqual(200 - 2 * discount, price);

            // One crystal short opens the not-enough dialog, and its first button opens the store
            // on the tab whose only price is $1.99.
            Goods.Crystalls = price - 1;
            offer.AcceptButtonClick();
            Assert.AreEqual("NOT ENOUGH GEMS", Dialog.transform.Find("Header").GetComponent<UnityEngine.UI.Text>().text);
            Dialog.FirstButtonClicked();
            Assert.IsTrue(Store.gameObject.activeSelf);
            CollectionAssert.AreEqual(new[] { "$1.99" }, Prices());
            Store.Close();

            Goods.Crystalls = price;
            // With exactly the price in hand, the buy must spend every crystal, leaving 0.
            offer.AcceptButtonClick();
            Assert.AreEqual(0, Goods.Crystalls);
            Assert.IsTrue(Goods.GetBoughtWeapons().Any(w => w.ID == 3));
            Assert.IsFalse(offer.gameObject.activeSelf);

            offer.OpenForWeapon(2);
            // Declining only asks for confirmation; the offer closes after the dialog's second
            // button.
            offer.DeclineButtonClick();
            Assert.IsTrue(offer.gameObject.activeSelf);
            Dialog.SecondButtonClicked();
            Assert.IsFalse(offer.gameObject.activeSelf);
        }

        [Test]
        public void GunShopFromTheMissionsScreenSellsAWeaponEquippedThenInTheSecondSlot()
        {
            var missions = Find<MissionsView>();
            missions.Open();
            missions.TutorialShopButtonClick();
            var shop = Find<GunShopView>();
            // The tutorial shop offers weapon 4 for 20 crystals, as its price text and preview
            // model show.
            Assert.AreEqual("20", shop.transform.Find("Price").GetComponent<UnityEngine.UI.Text>().text);
            Assert.IsNotNull(shop.transform.Find("Preview/WeaponModel4 (Clone)"));
            Goods.Crystalls = 19;
            // 19 crystals is one short, so the dialog opens and its second button dismisses it
            // without buying.
            shop.BuyClick();
            Assert.IsTrue(Dialog.gameObject.activeSelf);
            Dialog.SecondButtonClicked();

            Goods.Crystalls = 20;
            shop.BuyClick();
            Assert.AreEqual(0, Goods.Crystalls);
            Assert.IsFalse(shop.gameObject.activeSelf);

            missions.Open();
            missions.UpgradeWeapon2Click();
            var weapons = Find<UpgradeView>().GetComponentsInChildren<WeaponUIItem>();
            Assert.IsFalse(weapons.Any(w => w.SelectionIcon.activeSelf), "the second slot is empty");
            // Selecting the second item in the upgrade view opened for the second slot puts weapon
            // 4 at equipped index 1.
            weapons[1].Select();
            Assert.AreEqual(4, Goods.GetEquippedWeapons()[1].ID);
            Find<UpgradeView>().Close();
            Assert.IsTrue(missions.Weapon2InfoPanel.gameObject.activeSelf);

            missions.StartButtonClick();
            EngineHost.RunFrames(3);
            // In the round, inventory index 1 matches the second equipped slot, so it holds weapon
            // 4.
            Find<InventoryManager>().ChooseWeapon(1);
            Assert.AreEqual(4, Find<InventoryManager>().GetCurrentWeaponConfig().ID);
        }
    }
}
