using System.Collections.Generic;
using System.Linq;
using Brarorix.Concept.Global.Goods;
using Brarorix.Concept.Global.IAPManager;
using Brarorix.Concept.Global.Items;
using Brarorix.Concept.Global.Weapons;
using UnityEngine;

namespace Brarorix.Concept.Global.Start
{
    /// <summary>
    /// The objects and data of goods, weapons, items and in-app purchases.
    /// </summary>
    public static class GoodsStart
    {
        /// <summary>
        /// Owned and equipped by a new player.
        /// </summary>
        public const int StartWeaponId = 1;
        /// <summary>
        /// Winning this round opens the level-reward offer.
        /// </summary>
        public const int LevelRewardRoundId = 1;

        public static void BuildInit(SceneBuilder builder)
        {
            var weaponManager = builder.Global("WeaponManager");
            var previewModels = builder.Object("PreviewModels", weaponManager.transform, false, true).transform;
            builder.Add<WeaponManager>(weaponManager, m => SceneBuilder.Set(m, "weapons", Weapons(builder, previewModels)));
            builder.Add<ItemManager>(builder.Global("ItemManager"), m => SceneBuilder.Set(m, "items", Items()));
            builder.Add<GoodsManager>(builder.Global("GoodsManager"), m => SceneBuilder.Set(m, "startWeaponId", StartWeaponId));
            var database = ScriptableObject.CreateInstance<IAPDatabase>();
            database.IAPList = InApps();
            builder.Add<IAPManager.IAPManager>(builder.Global("IAPManager"), m =>
            {
                SceneBuilder.Set(m, "menuSceneName", GameStart.MenuSceneName);
                SceneBuilder.Set(m, "iapDatabase", database);
            });
        }

        /// <summary>
        /// Stats in the order Power, Damage, FireRate, Range, Stability; Power first, as the offer
        /// shows Stats[0]. Powers are on the scale of the support line (its first round asks 100):
        /// the starting weapon meets the first main rounds only. Weapon 4 is the one the missions
        /// screen's shop button sells. Each has a blank preview model under the inactive holder.
        /// </summary>
        private static WeaponConfig[] Weapons(SceneBuilder builder, Transform previewModels)
        {
            var weapons = new[]
            {
                Weapon(1, 0, 1, "Shot tracer/Bullet/Light", "Weapon/ShootPistolSmall", 50, 20, 2, 15, 20),
                Weapon(2, 150, 1, "Shot tracer/Bullet/Ray", "Weapon/ShootM4", 100, 15, 8, 30, 15),
                Weapon(3, 200, 6, "Shot tracer/Bullet/MultipleRays", "Weapon/ShootShortgun", 125, 60, 1.2f, 10, 8),
                Weapon(4, 20, 1, "Shot tracer/Bullet/Ray", "Weapon/ShootM4", 110, 25, 4, 25, 18)
            };
            foreach (var weapon in weapons)
                weapon.PreviewModel = builder.Object("WeaponModel" + weapon.ID, previewModels, true, true);
            return weapons;
        }

        /// <summary>
        /// Each upgrade level adds a tenth of the base value; five levels a stat.
        /// </summary>
        private static WeaponConfig Weapon(int id, int gemPrice, int bullets, string tracer, string sound,
            params float[] stats)
        {
            var types = new[]
                {WeaponStatType.Power, WeaponStatType.Damage, WeaponStatType.FireRate, WeaponStatType.Range, WeaponStatType.Stability};
            return new WeaponConfig
            {
                ID = id, GemPrice = gemPrice, BulletsCount = bullets, TracerType = tracer, ShootSound = sound,
                MuzzleFireType = bullets > 1 ? "Muzzle fire/Bullet/Heavy" : "Muzzle fire/Bullet/Medium",
                MonochromeSprite = new Sprite(), RangeModifier = 0.5f, StartScatter = 0.01f, ScatterRecoveryTime = 0.5f,
                Stats = types.Select((type, i) => new WeaponStat
                    {Type = type, Value = stats[i], UpgradeStep = stats[i] / 10, MaxUpgradeLevel = 5}).ToArray()
            };
        }

        private static ItemConfig[] Items()
        {
            return new[]
            {
                GoodsType.Money, GoodsType.Crystalls, GoodsType.HealthPacks, GoodsType.BronzeCrate, GoodsType.SilverCrate,
                GoodsType.GoldCrate, GoodsType.AmmoBag, GoodsType.Grenades, GoodsType.SmallBattery, GoodsType.BigBattery,
                GoodsType.Adrenalin, GoodsType.QuadDamage, GoodsType.BoughtWeapons
            }.Select(type => new ItemConfig {Type = type, Icon = new Sprite()}).ToArray();
        }

        /// <summary>
        /// A credits pack and a gems pack (consumable), a first-time starter pack, a one-time weapon
        /// offer open once the starter pack is bought, and a level reward open for an hour after
        /// round LevelRewardRoundId is won.
        /// </summary>
        private static List<SingleIAP> InApps()
        {
            return new List<SingleIAP>
            {
                InApp("credits", IAPViewTab.Credits, IAPGroupType.None, Reward(GoodsType.Money, 5000)),
                InApp("gems", IAPViewTab.Gems, IAPGroupType.None, Reward(GoodsType.Crystalls, 100)),
                InApp("starter", IAPViewTab.Packages, IAPGroupType.FirstTimePurchase,
                    Reward(GoodsType.Money, 10000), Reward(GoodsType.Crystalls, 50), Reward(GoodsType.HealthPacks, 5)),
                InApp("gun_offer", IAPViewTab.Packages, IAPGroupType.OneTimeOffer, Reward(GoodsType.BoughtWeapons, 3)),
                InApp("lvl_reward", IAPViewTab.Packages, IAPGroupType.LevelReward,
                    Reward(GoodsType.BoughtWeapons, 2), Reward(GoodsType.Crystalls, 30))
            };
        }

        private static SingleIAP InApp(string id, IAPViewTab tab, IAPGroupType group, params IAPReward[] rewards)
        {
            return new SingleIAP
            {
                Id = id, VewTab = tab, GroupType = group, ContentSprite = new Sprite(), AnalyticId = id,
                RewardList = rewards.ToList(), Weight = 1,
                RequiredIAP = group == IAPGroupType.OneTimeOffer ? "starter" : null,
                RequiredRoundId = group == IAPGroupType.LevelReward ? LevelRewardRoundId : 0,
                AvailableTime = group == IAPGroupType.LevelReward ? 3600 : 0,
                SpecialOffer = group == IAPGroupType.None ? SpecialOfferType.Disabled : SpecialOfferType.GreenBg,
                SpecialOfferText = group == IAPGroupType.None ? null : "SPECIAL OFFER"
            };
        }

        private static IAPReward Reward(GoodsType type, int countOrId)
        {
            return new IAPReward {RewardType = type, RewardCountOrId = countOrId};
        }
    }
}
