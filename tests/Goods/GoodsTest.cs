/*
 * Covers the goods manager's bounded counters and its weapon data. Counted goods are clamped to
 * their minimum and maximum, and a listener for one goods type hears only that type's changes.
 * Weapon stats are base value plus upgrade level times step: levels above the maximum count as the
 * maximum, and an empty level array gives base values. Equipped weapons and upgrade levels are
 * checked again after a restart.
 */
using System.Collections.Generic;
using System.Linq;
using Brarorix.Concept.Global.Goods;
using Brarorix.Concept.Global.Start;
using Brarorix.Concept.Global.Weapons;
using NUnit.Framework;
using UnityEngine;

namespace Brarorix.Tests.Goods
{
    public class GoodsTest : GameTest
    {
        /// <summary>
        /// Looked up on every access, so after Restart it reaches the new scene's manager.
        /// </summary>
        private static IGoodsManager Goods => Find<IGoodsManager>();

        [Test]
        public void CountedGoodsStayInTheirBoundsAndRaiseTheirEvent()
        {
            var events = new List<GoodsEventBase>();
            Goods.AddListener<int>(GoodsType.Grenades, events.Add);

            // 1000 grenades and -5 money both lie outside their bounds and are clamped.
            Goods.ChangeGoodsValue(GoodsType.Grenades, 1000);
            Goods.Money = -5;

            Assert.AreEqual(Goods.GetMaximumValue<int>(GoodsType.Grenades), Goods.Grenades);
            Assert.IsTrue(Goods.IsReachedMaximumValue<int>(GoodsType.Grenades));
            Assert.AreEqual(Goods.GetMinimumValue<int>(GoodsType.Money), Goods.Money);
            // Only one event reaches the list: the grenade change, carrying the clamped value; the
            // money change is not heard by a grenade listener.
            Assert.AreEqual(GoodsType.Grenades, events.Single().GoodsType);
            Assert.AreEqual(Goods.Grenades, events.Single().Value);
        }

        [Test]
        public void WeaponsFollowTheirUpgradeLevelsAndSurviveRestart()
        {
            var weapons = Find<IWeaponManager>();
            // With no upgrade levels this is the base stat, and Stats[0] is Power.
            var power = weapons.GetWeapon(GoodsStart.StartWeaponId, new int[0]).Stats[0];
            Assert.AreEqual(WeaponStatType.Power, power.Type);
            Assert.AreEqual(GoodsStart.StartWeaponId, Goods.GetEquippedWeapons()[0].ID);
            // At the start only the first slot is filled; the second is null.
            Assert.IsNull(Goods.GetEquippedWeapons()[1]);

            // Five levels, one per upgrade; the first, level 2, is Power's.
            Goods.ChangeWeaponUpgrades(GoodsStart.StartWeaponId, new[] {2, 0, 0, 0, 0});
            Goods.GiveUniversalReward(GoodsType.BoughtWeapons, 2);
            // Weapon 2 must be bought before it can go into slot 1.
            Goods.ChangeEquippedWeapons(2, 1);

            // Base plus two steps, with a small tolerance for float arithmetic.
            Assert.AreEqual(power.Value + 2 * power.UpgradeStep, Goods.GetEquippedWeapons()[0][WeaponStatType.Power], 1e-4);
            Assert.AreEqual(power.Value + power.MaxUpgradeLevel * power.UpgradeStep,
                weapons.GetWeaponWithMaxUpgrades(GoodsStart.StartWeaponId)[WeaponStatType.Power], 1e-4);
            // Level 99 gives the same power as the maximum, so levels above the top are clamped.
            Assert.AreEqual(weapons.GetWeaponWithMaxUpgrades(GoodsStart.StartWeaponId)[WeaponStatType.Power],
                weapons.GetWeapon(GoodsStart.StartWeaponId, new[] {99})[WeaponStatType.Power]);
            Assert.AreEqual(power.Value, weapons.GetWeapon(GoodsStart.StartWeaponId, new int[0])[WeaponStatType.Power]);

            // Five seconds pass, and nothing calls EmergencySave before Restart, so the checks
            // below rely on state saved during that time.
            EngineHost.RunSeconds(5);
            Restart();
            CollectionAssert.AreEqual(new[] {GoodsStart.StartWeaponId, 2}, Goods.GetEquippedWeapons().Select(w => w.ID));
            CollectionAssert.AreEqual(new[] {2, 0, 0, 0, 0}, Goods.GetWeaponUpgradesLevels(GoodsStart.StartWeaponId));
        }
    }
}
