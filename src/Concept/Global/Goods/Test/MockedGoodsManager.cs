/*
 * Stands in for the goods manager in tests. It is a Unity component that implements IGoodsManager
 * by passing every call straight to an injected IGoodsManagerForMock, and it adds no state or
 * checks of its own. The typed int properties go through GetGoodsValue<int> and SetGoodsValue, so
 * a test that scripts the mock's generic value methods also controls these properties. Listener,
 * weapon, upgrade and consumable calls are forwarded with their arguments unchanged, so results,
 * exceptions and raised events all come from the mock.
 */
using System;
using System.Collections.Generic;
using Brarorix.Concept.Common;
using Brarorix.Concept.Global.Weapons;
using Brarorix.Injectro.Core;
using UnityEngine;

namespace Brarorix.Concept.Global.Goods.Test
{
    public class MockedGoodsManager : MonoBehaviour, IGoodsManager
    {
        /// <summary>
        /// Filled by injection, and every member dereferences it, so any call made before injection
        /// has run throws NullReferenceException.
        /// </summary>
        [Inject] private IGoodsManagerForMock mock;

        /// <summary>
        /// Reads and writes route through the generic methods below with T = int, so the mock sees
        /// GoodsType.Money rather than a property access.
        /// </summary>
        public int Money
        {
            get { return GetGoodsValue<int>(GoodsType.Money); }
            set { SetGoodsValue(GoodsType.Money, value); }
        }
        
        public int Crystalls
        {
            get { return GetGoodsValue<int>(GoodsType.Crystalls); }
            set { SetGoodsValue(GoodsType.Crystalls, value); }
        }
        
        public int HealthPacks
        {
            get { return GetGoodsValue<int>(GoodsType.HealthPacks); }
            set { SetGoodsValue(GoodsType.HealthPacks, value); }
        }
        
        /// <summary>
        /// The plural property is backed by the singular GoodsType.AmmoBag.
        /// </summary>
        public int AmmoBags
        {
            get { return GetGoodsValue<int>(GoodsType.AmmoBag); }
            set { SetGoodsValue(GoodsType.AmmoBag, value); }
        }

        /// <summary>
        /// Chests maps to GoodsType.BronzeCrate, so a test that stubs chest counts must stub
        /// BronzeCrate.
        /// </summary>
        public int Chests
        {
            get { return GetGoodsValue<int>(GoodsType.BronzeCrate); }
            set { SetGoodsValue(GoodsType.BronzeCrate, value); }
        }
        
        public int Grenades
        {
            get { return GetGoodsValue<int>(GoodsType.Grenades); }
            set { SetGoodsValue(GoodsType.Grenades, value); }
        }
        
        public int Adrenalin
        {
            get { return GetGoodsValue<int>(GoodsType.Adrenalin); }
            set { SetGoodsValue(GoodsType.Adrenalin, value); }
        }

        public int QuadDamage
        {
            get { return GetGoodsValue<int>(GoodsType.QuadDamage); }
            set { SetGoodsValue(GoodsType.QuadDamage, value); }
        }

        /// <summary>
        /// The default Scene context is filled in here before forwarding, so the mock always
        /// receives an explicit context even when callers omit it.
        /// </summary>
        public void AddListener(GoodsEventBase baseEvent, Action<GoodsEventBase> action,
            EventContextType eventContextType = EventContextType.Scene)
        {
            mock.AddListener(baseEvent, action, eventContextType);
        }

        public void RemoveListener(GoodsEventBase baseEvent, Action<GoodsEventBase> action,
            EventContextType eventContextType = EventContextType.Scene)
        {
            mock.RemoveListener(baseEvent, action, eventContextType);
        }

        /// <summary>
        /// Returns whatever the mock yields for this goods type and T; no conversion or range check
        /// happens here.
        /// </summary>
        public T GetGoodsValue<T>(GoodsType goodType)
        {
            return mock.GetGoodsValue<T>(goodType);
        }

        public void SetGoodsValue<T>(GoodsType goodType, T value)
        {
            mock.SetGoodsValue(goodType,value);
        }

        /// <summary>
        /// Forwards the amount as given; any adding or clamping against GetMaximumValue or
        /// GetMinimumValue happens inside the mock, not here.
        /// </summary>
        public void ChangeGoodsValue<T>(GoodsType goodType, T amount)
        {
            mock.ChangeGoodsValue(goodType,amount);
        }

        /// <summary>
        /// countOrId is passed through untouched; IAPManager sends each purchase reward through
        /// this same call, using the reward's RewardCountOrId.
        /// </summary>
        public void GiveUniversalReward(GoodsType goodType, int countOrId)
        {
            mock.GiveUniversalReward(goodType,countOrId);
        }

        public T GetMaximumValue<T>(GoodsType goodType)
        {
            return mock.GetMaximumValue<T>(goodType);
        }

        public T GetMinimumValue<T>(GoodsType goodType)
        {
            return mock.GetMinimumValue<T>(goodType);
        }

        public void AddListener<T>(GoodsType goodType, Action<GoodsEventBase> action,
            EventContextType eventContextType = EventContextType.Scene)
        {
            mock.AddListener<T>(goodType,action,eventContextType);
        }

        public void RemoveListener<T>(GoodsType goodType, Action<GoodsEventBase> action,
            EventContextType eventContextType = EventContextType.Scene)
        {
            mock.RemoveListener<T>(goodType,action,eventContextType);
        }

        /// <summary>
        /// The weapon and upgrade calls below forward their arguments unchanged, so any bounds on
        /// weaponID or slotIndex are enforced by the mock alone.
        /// </summary>
        public WeaponConfig[] GetEquippedWeapons()
        {
            return mock.GetEquippedWeapons();
        }

        public List<WeaponConfig> GetBoughtWeapons()
        {
            return mock.GetBoughtWeapons();
        }

        public WeaponConfig GetBoughtWeaponConfig(int weaponID)
        {
            return mock.GetBoughtWeaponConfig(weaponID);
        }

        public void AddBoughtWeapon(int weaponID)
        {
            mock.AddBoughtWeapon(weaponID);
        }

        public int[] GetWeaponUpgradesLevels(int weaponID)
        {
            return mock.GetWeaponUpgradesLevels(weaponID);
        }

        public bool UpgradeInProgress(UpgradeProgressInfo progressInfo)
        {
            return mock.UpgradeInProgress(progressInfo);
        }

        public void ChangeWeaponUpgrades(int weaponID, int[] upgradesLevels)
        {
            mock.ChangeWeaponUpgrades(weaponID,upgradesLevels);
        }

        public void AddUpgradeToProgressList(UpgradeProgressInfo progressInfo)
        {
            mock.AddUpgradeToProgressList(progressInfo);
        }

        public HashSet<UpgradeProgressInfo> GetUpgradesInProgress()
        {
            return mock.GetUpgradesInProgress();
        }

        public void RemoveUpgradeFromProgressList(UpgradeProgressInfo progressInfo)
        {
            mock.RemoveUpgradeFromProgressList(progressInfo);
        }

        public void ChangeEquippedWeapons(int weaponId, int slotIndex)
        {
            mock.ChangeEquippedWeapons(weaponId,slotIndex);
        }
        
        public Items.ItemConfig[] GetEquippedConsumables()
        {
            return mock.GetEquippedConsumables();
        }


        public void ChangeEquippedConsumable(GoodsType consumableType, int slotIndex)
        {
            mock.ChangeEquippedConsumable(consumableType,slotIndex);
        }
        

        /// <summary>
        /// The answer comes only from the mock; this class makes no comparison with
        /// GetMaximumValue.
        /// </summary>
        public bool IsReachedMaximumValue<T>(GoodsType goodType)
        {
            return mock.IsReachedMaximumValue<T>(goodType);
        }
    }
}
