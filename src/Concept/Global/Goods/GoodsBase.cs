/*
 * Declares the goods model. A GoodsType code names each kind of goods, IGoodsItem<T> holds one
 * value of type T between MinValue and MaxValue with a StandardValue, and IGoodsManager is the
 * bean through which callers read, set or change values by GoodsType. The manager also raises
 * GoodsEventBase listeners and tracks weapons, upgrades and equipped consumables.
 */
using Brarorix.Concept.Common;
using Brarorix.Concept.Global.Weapons;
using Brarorix.Injectro.Core;
using System;
using System.Collections.Generic;

namespace Brarorix.Concept.Global.Goods
{
    /// <summary>
    /// None is 0, so default(GoodsType) is None; the other codes step by 100 up to 1600.
    /// </summary>
    public enum GoodsType
    {
        None = 0,
        Money = 100,
        Crystalls = 200,
        HealthPacks = 300,
        BronzeCrate = 400,
        SilverCrate = 500,
        GoldCrate = 600,
        EquipedConsumables = 700,
        BoughtUpgrades = 800,
        EquipedWeapons = 900,
        BoughtWeapons = 1000,
        AmmoBag = 1100,
        Grenades = 1200,
        SmallBattery = 1300,
        BigBattery = 1400,
        Adrenalin = 1500,
        QuadDamage = 1600
    }

    /// <summary>
    /// The shared non-generic part, which lets items of different value types be handled together.
    /// </summary>
    public interface IGoodsBase
    {
        GoodsType GetItemType();

        void InitGoodsItem(InjectroContext context);

        void SaveGoodsItem();
    }

    /// <summary>
    /// T is the value type of one goods item, and MaxValue, MinValue and StandardValue share it.
    /// </summary>
    public interface IGoodsItem<T> : IGoodsBase
    {
        T MaxValue { get; }
        T MinValue { get; }
        T StandardValue { get; }

        T GetItemValue();

        void SetItemValue(T value);

        void ChangeItemValue(T amount);

        GoodsEventBase GetGoodsItemEvent();
    }

    /// <summary>
    /// The int properties give direct access to seven counters, while the generic methods reach any
    /// GoodsType. The caller's T must match the type that the item for that code actually stores.
    /// </summary>
    public interface IGoodsManager : IBean, IEventController<GoodsEventBase>
    {
        int Money { get; set; }
        int Crystalls { get; set; }
        int HealthPacks { get; set; }
        int AmmoBags { get; set; }
        int Grenades { get; set; }
        int Adrenalin { get; set; }
        int QuadDamage { get; set; }

        T GetGoodsValue<T>(GoodsType goodType);
        void SetGoodsValue<T>(GoodsType goodType, T value);
        void ChangeGoodsValue<T>(GoodsType goodType, T amount);
        void GiveUniversalReward(GoodsType goodsType, int countOrId);
        T GetMaximumValue<T>(GoodsType goodType);
        T GetMinimumValue<T>(GoodsType goodType);

        // Generic listener
        void AddListener<T>(GoodsType goodType, Action<GoodsEventBase> action,
                         EventContextType eventContextType = EventContextType.Scene);

        void RemoveListener<T>(GoodsType goodType, Action<GoodsEventBase> action,
                         EventContextType eventContextType = EventContextType.Scene);

        // Weapon
        WeaponConfig[] GetEquippedWeapons();
        List<WeaponConfig> GetBoughtWeapons();
        WeaponConfig GetBoughtWeaponConfig(int weaponID);
        void AddBoughtWeapon(int weaponID);

        // Upgrades
        int[] GetWeaponUpgradesLevels(int weaponID);
        void ChangeWeaponUpgrades(int weaponID, int[] upgradesLevels);

        /// <summary>
        /// The progress list is a HashSet, so duplicates are judged by UpgradeProgressInfo's Equals
        /// and GetHashCode.
        /// </summary>
        void AddUpgradeToProgressList(UpgradeProgressInfo progressInfo);
        HashSet<UpgradeProgressInfo> GetUpgradesInProgress();
        void RemoveUpgradeFromProgressList(UpgradeProgressInfo progressInfo);

        /// <summary>
        /// Equipping is per slot: a weapon id is placed at a given slotIndex.
        /// </summary>
        void ChangeEquippedWeapons(int weaponId, int slotIndex);

        // Items
        Items.ItemConfig[] GetEquippedConsumables();
        void ChangeEquippedConsumable(GoodsType consumableType, int slotIndex);

        bool IsReachedMaximumValue<T>(GoodsType goodType);
    }
}
