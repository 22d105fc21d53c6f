using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Brarorix.Concept.Global.Goods;
using Brarorix.Concept.Global.IAPManager;
using Brarorix.Concept.Global.InfoStash;
using Brarorix.Concept.Global.LoadScene;
using Brarorix.Concept.Global.Preference;
using Brarorix.Concept.Global.Start;
using Brarorix.Concept.Global.TimeManager;
using Brarorix.Concept.Global.Weapons;
using Firebase.Analytics;
using NSubstitute;
using NUnit.Framework;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;

namespace Brarorix.Tests.Goods
{
    public class GoodsTest : GameTest
    {
        private static IGoodsManager Goods => Find<IGoodsManager>();

        private static List<string> Offered(IAPViewTab tab)
        {
            return Find<IIAPManager>().GetInAppsOfType(tab).Select(i => i.Id).ToList();
        }

        private static IAPResultEvent Buy(string id)
        {
            IAPResultEvent result = null;
            Find<IIAPManager>().Buy(id, e => result = e);
            EngineHost.RunFrames(1);
            return result;
        }

        /// <summary>
        /// The store pays: each purchase the game starts is answered by ProcessPurchase with the product.
        /// </summary>
        private static void MakeStorePay()
        {
            var iap = Find<IAPManager>();
            var field = typeof(IAPManager).GetField("storeController", BindingFlags.Instance | BindingFlags.NonPublic);
            var store = (IStoreController) field.GetValue(iap);
            var paying = Substitute.For<IStoreController>();
            paying.products.Returns(store.products);
            paying.When(s => s.InitiatePurchase(Arg.Any<string>()))
                .Do(call => iap.ProcessPurchase(new PurchaseEventArgs(store.products.WithID(call.Arg<string>()))));
            field.SetValue(iap, paying);
        }

        [Test]
        public void UnpaidPurchaseGivesNothing()
        {
            var crystalls = Goods.Crystalls;

            Assert.IsFalse(Buy("gems").Success);
            Assert.AreEqual(crystalls, Goods.Crystalls);
            Assert.IsFalse(Find<IPreferenceManager>().LoadValue("IsAdsFree", false));
        }

        [Test]
        public void PaidPurchaseGivesRewardsAndSurvivesRestart()
        {
            MakeStorePay();
            var money = Goods.Money;
            CollectionAssert.DoesNotContain(Offered(IAPViewTab.Packages), "gun_offer");

            var result = Buy("starter");

            Assert.IsTrue(result.Success);
            Assert.AreEqual(3, result.RewardList.Count);
            Assert.AreEqual(money + 10000, Goods.Money);
            Assert.IsTrue(Find<IPreferenceManager>().LoadValue("IsAdsFree", false));
            CollectionAssert.Contains(FirebaseAnalytics.LoggedEvents, "ia_buy_starter");
            CollectionAssert.DoesNotContain(Offered(IAPViewTab.Packages), "starter");
            CollectionAssert.Contains(Offered(IAPViewTab.Packages), "gun_offer");

            EngineHost.RunSeconds(5);
            Restart();
            Assert.AreEqual(money + 10000, Goods.Money);
            CollectionAssert.DoesNotContain(Offered(IAPViewTab.Packages), "starter");
            MakeStorePay();
            Assert.IsFalse(Buy("starter").Success);
            Assert.IsTrue(Buy("credits").Success);
            Assert.IsTrue(Buy("credits").Success);
            Assert.AreEqual(money + 20000, Goods.Money);
        }

        [Test]
        public void LevelRewardOpensWhenItsRoundIsWonUntilItsTimeIsOut()
        {
            var now = DateTime.Now;
            var clock = Substitute.For<ITimeManager>();
            clock.GetCurrentDateTime().Returns(_ => now);
            SceneBuilder.Set(Find<IAPManager>(), "timeManager", clock);
            var stash = Find<IInfoStashManager>();
            stash.SetRoundID(GoodsStart.LevelRewardRoundId);
            stash.SetRoundStatus(RoundStatus.Lose);
            Find<ILoadSceneManager>().LoadSceneAsync(GameStart.MenuSceneName, LoadSceneMode.Single, false);
            EngineHost.RunFrames(2);
            CollectionAssert.DoesNotContain(Offered(IAPViewTab.Packages), "lvl_reward");

            stash.SetRoundStatus(RoundStatus.Win);
            Find<ILoadSceneManager>().LoadSceneAsync(GameStart.MenuSceneName, LoadSceneMode.Single, false);
            EngineHost.RunFrames(2);

            CollectionAssert.Contains(Offered(IAPViewTab.Packages), "lvl_reward");
            Assert.AreEqual("lvl_reward", Find<IIAPManager>().GetNewAvailableRewards().Single().Id);
            now = now.AddHours(2);
            CollectionAssert.DoesNotContain(Offered(IAPViewTab.Packages), "lvl_reward");
        }

        [Test]
        public void CountedGoodsStayInTheirBoundsAndRaiseTheirEvent()
        {
            var events = new List<GoodsEventBase>();
            Goods.AddListener<int>(GoodsType.Grenades, events.Add);

            Goods.ChangeGoodsValue(GoodsType.Grenades, 1000);
            Goods.Money = -5;

            Assert.AreEqual(Goods.GetMaximumValue<int>(GoodsType.Grenades), Goods.Grenades);
            Assert.IsTrue(Goods.IsReachedMaximumValue<int>(GoodsType.Grenades));
            Assert.AreEqual(Goods.GetMinimumValue<int>(GoodsType.Money), Goods.Money);
            Assert.AreEqual(GoodsType.Grenades, events.Single().GoodsType);
            Assert.AreEqual(Goods.Grenades, events.Single().Value);
        }

        [Test]
        public void WeaponsFollowTheirUpgradeLevelsAndSurviveRestart()
        {
            var weapons = Find<IWeaponManager>();
            var power = weapons.GetWeapon(GoodsStart.StartWeaponId, new int[0]).Stats[0];
            Assert.AreEqual(WeaponStatType.Power, power.Type);
            Assert.AreEqual(GoodsStart.StartWeaponId, Goods.GetEquippedWeapons()[0].ID);
            Assert.IsNull(Goods.GetEquippedWeapons()[1]);

            Goods.ChangeWeaponUpgrades(GoodsStart.StartWeaponId, new[] {2, 0, 0, 0, 0});
            Goods.GiveUniversalReward(GoodsType.BoughtWeapons, 2);
            Goods.ChangeEquipedWeapons(2, 1);

            Assert.AreEqual(power.Value + 2 * power.UpgradeStep, Goods.GetEquippedWeapons()[0][WeaponStatType.Power], 1e-4);
            Assert.AreEqual(power.Value + power.MaxUpgradeLevel * power.UpgradeStep,
                weapons.GetWeaponWithMaxUpgrades(GoodsStart.StartWeaponId)[WeaponStatType.Power], 1e-4);
            Assert.AreEqual(weapons.GetWeaponWithMaxUpgrades(GoodsStart.StartWeaponId)[WeaponStatType.Power],
                weapons.GetWeapon(GoodsStart.StartWeaponId, new[] {99})[WeaponStatType.Power]);
            Assert.AreEqual(power.Value, weapons.GetWeapon(GoodsStart.StartWeaponId, new int[0])[WeaponStatType.Power]);

            EngineHost.RunSeconds(5);
            Restart();
            CollectionAssert.AreEqual(new[] {GoodsStart.StartWeaponId, 2}, Goods.GetEquippedWeapons().Select(w => w.ID));
            CollectionAssert.AreEqual(new[] {2, 0, 0, 0, 0}, Goods.GetWeaponUpgradesLevels(GoodsStart.StartWeaponId));
        }
    }
}
