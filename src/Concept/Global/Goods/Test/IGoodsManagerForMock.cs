/*
 * Declares a mock-facing goods manager. It repeats the generic goods, weapon, upgrade and
 * consumable calls of IGoodsManager, omits the seven int properties and adds UpgradeInProgress.
 * The two interfaces do not derive from each other, so an object typed as one cannot be passed
 * where the other is expected unless it implements both.
 */
using Brarorix.Concept.Common;
using Brarorix.Concept.Global.Weapons;
using Brarorix.Injectro.Core;
using System;
using System.Collections.Generic;

namespace Brarorix.Concept.Global.Goods.Test
{
    public interface IGoodsManagerForMock : IBean, IEventController<GoodsEventBase>
    {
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

        void AddUpgradeToProgressList(UpgradeProgressInfo progressInfo);
        /// <summary>
        /// The progress set is a HashSet, so an equal UpgradeProgressInfo added twice appears once.
        /// </summary>
        HashSet<UpgradeProgressInfo> GetUpgradesInProgress();
        void RemoveUpgradeFromProgressList(UpgradeProgressInfo progressInfo);
        /// <summary>
        /// This membership query exists only here, not on IGoodsManager.
        /// </summary>
        bool UpgradeInProgress(UpgradeProgressInfo progressInfo);

        void ChangeWeaponUpgrades(int weaponID, int[] upgradesLevels);

        void ChangeEquippedWeapons(int weaponId, int slotIndex);

        Items.ItemConfig[] GetEquippedConsumables();
        /// <summary>
        /// Same shape as IGoodsManager's ChangeEquippedConsumable, with the parameter named
        /// goodType.
        /// </summary>
        void ChangeEquippedConsumable(GoodsType goodType, int slotIndex);

        bool IsReachedMaximumValue<T>(GoodsType goodType);
    }
}
