/*
 * PostResolved builds every goods item with its starting value and cap, loads each one from
 * preferences, and gives each type its own event controller, so no other member works until it has
 * run. Reads and writes go through Item<T>, which casts the stored item to the requested value
 * type. SetGoodsValue and ChangeGoodsValue then call Changed, which saves the item and raises its
 * event. Weapons and consumables are stored as ids and types and turned into configs through
 * IWeaponManager and IItemManager on each read. Upgrades in progress are a separate set, saved
 * under their own key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brarorix.Concept.Common;
using Brarorix.Concept.Global.Items;
using Brarorix.Concept.Global.LoadScene;
using Brarorix.Concept.Global.Preference;
using Brarorix.Concept.Global.Weapons;
using Brarorix.Injectro.Core;
using UnityEngine;

namespace Brarorix.Concept.Global.Goods
{
    /// <summary>
    /// The player's goods. Every change is saved and raised to the listeners of its goods type.
    /// Weapons are kept as ids: BoughtWeapons a List of int, EquipedWeapons an int[2] (NoWeapon in
    /// an empty slot), BoughtUpgrades a Dictionary of weapon id to upgrade levels;
    /// EquipedConsumables a GoodsType[2].
    /// </summary>
    [Singleton]
    [PostResolveDependency(typeof(IPreferenceManager), typeof(ILoadSceneManager))]
    public class GoodsManager : MonoBehaviour, IGoodsManager, IPostResolved
    {
        /// <summary>
        /// Marks an empty weapon slot, as in the starting slots {startWeaponId, NoWeapon}.
        /// </summary>
        public const int NoWeapon = -1;
        private const string UpgradesInProgressKey = "GoodsUpgradesInProgress";

        /// <summary>
        /// Read when PostResolved builds the starting lists, so only a value set before that point
        /// counts.
        /// </summary>
        [SerializeField] private int startWeaponId;
        [Inject] private InjectroContext context;
        [Inject] private IPreferenceManager preferenceManager;
        [Inject] private ILoadSceneManager loadSceneManager;
        [Inject] private IWeaponManager weaponManager;
        [Inject] private IItemManager itemManager;
        /// <summary>
        /// Holds one item per goods type listed in PostResolved; any other type throws a key lookup
        /// error here and in events.
        /// </summary>
        private readonly Dictionary<GoodsType, IGoodsBase> items = new Dictionary<GoodsType, IGoodsBase>();
        private readonly Dictionary<GoodsType, EventController<GoodsEventBase>> events =
            new Dictionary<GoodsType, EventController<GoodsEventBase>>();
        /// <summary>
        /// Changed in place and saved whole after each add or remove.
        /// </summary>
        private HashSet<UpgradeProgressInfo> upgradesInProgress;

        public void PostResolved()
        {
            // Each count is listed as starting value and then cap; Money starts at 1000 and stops
            // at 9999999. Starting values apply only when nothing is saved for the type.
            var all = new IGoodsBase[]
            {
                new CountedGoodsItem(GoodsType.Money, 1000, 9999999),
                new CountedGoodsItem(GoodsType.Crystalls, 20, 99999),
                new CountedGoodsItem(GoodsType.HealthPacks, 1, 99),
                new CountedGoodsItem(GoodsType.BronzeCrate, 0, 99),
                new CountedGoodsItem(GoodsType.SilverCrate, 0, 99),
                new CountedGoodsItem(GoodsType.GoldCrate, 0, 99),
                new CountedGoodsItem(GoodsType.AmmoBag, 1, 99),
                new CountedGoodsItem(GoodsType.Grenades, 1, 99),
                new CountedGoodsItem(GoodsType.SmallBattery, 0, 99),
                new CountedGoodsItem(GoodsType.BigBattery, 0, 99),
                new CountedGoodsItem(GoodsType.Adrenalin, 0, 99),
                new CountedGoodsItem(GoodsType.QuadDamage, 0, 99),
                new GoodsItem<List<int>>(GoodsType.BoughtWeapons, new List<int> {startWeaponId}),
                new GoodsItem<int[]>(GoodsType.EquipedWeapons, new[] {startWeaponId, NoWeapon}),
                new GoodsItem<Dictionary<int, int[]>>(GoodsType.BoughtUpgrades, new Dictionary<int, int[]>()),
                new GoodsItem<GoodsType[]>(GoodsType.EquipedConsumables, new GoodsType[2])
            };
            foreach (var item in all)
            {
                item.InitGoodsItem(context);
                items[item.GetItemType()] = item;
                events[item.GetItemType()] = new EventController<GoodsEventBase>(loadSceneManager, true);
            }
            // Empty when no set has been saved yet.
            upgradesInProgress = preferenceManager.LoadValue(UpgradesInProgressKey, new HashSet<UpgradeProgressInfo>());
        }

        /// <summary>
        /// These shortcuts go through GetGoodsValue and SetGoodsValue, so setting one clamps, saves
        /// and raises the event.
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

        public int AmmoBags
        {
            get { return GetGoodsValue<int>(GoodsType.AmmoBag); }
            set { SetGoodsValue(GoodsType.AmmoBag, value); }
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

        public T GetGoodsValue<T>(GoodsType goodType)
        {
            return Item<T>(goodType).GetItemValue();
        }

        public void SetGoodsValue<T>(GoodsType goodType, T value)
        {
            // The event is raised even when the value did not change.
            Item<T>(goodType).SetItemValue(value);
            Changed<T>(goodType);
        }

        public void ChangeGoodsValue<T>(GoodsType goodType, T amount)
        {
            // A goods type that is not counted throws before anything is saved or raised.
            Item<T>(goodType).ChangeItemValue(amount);
            Changed<T>(goodType);
        }

        /// <summary>
        /// countOrId is the weapon's id for BoughtWeapons, otherwise the count added.
        /// </summary>
        public void GiveUniversalReward(GoodsType goodsType, int countOrId)
        {
            // Money with 50 adds 50, and BoughtWeapons with 7 buys weapon 7. Any other type whose
            // value is not an int throws in the cast.
            if (goodsType == GoodsType.BoughtWeapons)
                AddBoughtWeapon(countOrId);
            else
                ChangeGoodsValue(goodsType, countOrId);
        }

        public T GetMaximumValue<T>(GoodsType goodType)
        {
            return Item<T>(goodType).MaxValue;
        }

        public T GetMinimumValue<T>(GoodsType goodType)
        {
            return Item<T>(goodType).MinValue;
        }

        public bool IsReachedMaximumValue<T>(GoodsType goodType)
        {
            // True at the cap, for example HealthPacks at 99 of 99.
            return Comparer<T>.Default.Compare(GetGoodsValue<T>(goodType), GetMaximumValue<T>(goodType)) >= 0;
        }

        public void AddListener<T>(GoodsType goodType, Action<GoodsEventBase> action,
            EventContextType eventContextType = EventContextType.Scene)
        {
            // T is not used; the listener is tied only to goodType.
            events[goodType].AddListener(new GoodsEventBase(), action, eventContextType);
        }

        public void RemoveListener<T>(GoodsType goodType, Action<GoodsEventBase> action,
            EventContextType eventContextType = EventContextType.Scene)
        {
            events[goodType].RemoveListener(new GoodsEventBase(), action, eventContextType);
        }

        /// <summary>
        /// Listens to the goods type that baseEvent names.
        /// </summary>
        public void AddListener(GoodsEventBase baseEvent, Action<GoodsEventBase> action,
            EventContextType eventContextType = EventContextType.Scene)
        {
            events[baseEvent.GoodsType].AddListener(baseEvent, action, eventContextType);
        }

        public void RemoveListener(GoodsEventBase baseEvent, Action<GoodsEventBase> action,
            EventContextType eventContextType = EventContextType.Scene)
        {
            events[baseEvent.GoodsType].RemoveListener(baseEvent, action, eventContextType);
        }

        public WeaponConfig[] GetEquippedWeapons()
        {
            // An empty slot and a weapon id that is not bought both come out as null.
            return GetGoodsValue<int[]>(GoodsType.EquipedWeapons)
                .Select(id => id == NoWeapon ? null : GetBoughtWeaponConfig(id)).ToArray();
        }

        public List<WeaponConfig> GetBoughtWeapons()
        {
            return GetGoodsValue<List<int>>(GoodsType.BoughtWeapons).Select(GetBoughtWeaponConfig).ToList();
        }

        /// <summary>
        /// The weapon at its upgrade levels, or null when it is not bought.
        /// </summary>
        public WeaponConfig GetBoughtWeaponConfig(int weaponID)
        {
            // The config is built with the weapon's saved upgrade levels.
            return GetGoodsValue<List<int>>(GoodsType.BoughtWeapons).Contains(weaponID)
                ? weaponManager.GetWeapon(weaponID, GetWeaponUpgradesLevels(weaponID))
                : null;
        }

        public void AddBoughtWeapon(int weaponID)
        {
            // A copy is changed so that the stored list is replaced through SetGoodsValue, which
            // saves and raises. A weapon that is already bought returns with neither.
            var bought = new List<int>(GetGoodsValue<List<int>>(GoodsType.BoughtWeapons));
            if (bought.Contains(weaponID))
                return;
            bought.Add(weaponID);
            SetGoodsValue(GoodsType.BoughtWeapons, bought);
        }

        /// <summary>
        /// One level a stat, all 0 for a weapon never upgraded.
        /// </summary>
        public int[] GetWeaponUpgradesLevels(int weaponID)
        {
            int[] levels;
            // Without saved levels, the array length comes from the weapon's Stats at no upgrades,
            // giving one zero per stat.
            return GetGoodsValue<Dictionary<int, int[]>>(GoodsType.BoughtUpgrades).TryGetValue(weaponID, out levels)
                ? levels
                : new int[weaponManager.GetWeapon(weaponID, new int[0]).Stats.Length];
        }

        public void ChangeWeaponUpgrades(int weaponID, int[] upgradesLevels)
        {
            // Copied for the same reason as in AddBoughtWeapon; the levels array is stored as
            // given.
            var upgrades = new Dictionary<int, int[]>(GetGoodsValue<Dictionary<int, int[]>>(GoodsType.BoughtUpgrades));
            upgrades[weaponID] = upgradesLevels;
            SetGoodsValue(GoodsType.BoughtUpgrades, upgrades);
        }

        public void AddUpgradeToProgressList(UpgradeProgressInfo progressInfo)
        {
            upgradesInProgress.Add(progressInfo);
            preferenceManager.SaveValue(UpgradesInProgressKey, upgradesInProgress);
        }

        public HashSet<UpgradeProgressInfo> GetUpgradesInProgress()
        {
            // This is the live set, not a copy; changes made to it are saved only by the next add
            // or remove here.
            return upgradesInProgress;
        }

        public void RemoveUpgradeFromProgressList(UpgradeProgressInfo progressInfo)
        {
            upgradesInProgress.Remove(progressInfo);
            preferenceManager.SaveValue(UpgradesInProgressKey, upgradesInProgress);
        }

        /// <summary>
        /// A weapon already in the other slot moves there the weapon it replaces.
        /// </summary>
        public void ChangeEquippedWeapons(int weaponId, int slotIndex)
        {
            // With slots [3, 5], equipping 5 into slot 0 finds it at index 1, moves 3 there and
            // gives [5, 3]. Equipping 8 into slot 1 gives [3, 8]. Whether the weapon is bought is
            // not checked.
            var slots = (int[]) GetGoodsValue<int[]>(GoodsType.EquipedWeapons).Clone();
            var other = Array.IndexOf(slots, weaponId);
            if (other >= 0)
                slots[other] = slots[slotIndex];
            slots[slotIndex] = weaponId;
            SetGoodsValue(GoodsType.EquipedWeapons, slots);
        }

        /// <summary>
        /// Null in an empty slot.
        /// </summary>
        public ItemConfig[] GetEquippedConsumables()
        {
            // GoodsType.None marks an empty slot.
            return GetGoodsValue<GoodsType[]>(GoodsType.EquipedConsumables)
                .Select(type => type == GoodsType.None ? null : itemManager.GetItemConfig(type)).ToArray();
        }

        public void ChangeEquippedConsumable(GoodsType consumableType, int slotIndex)
        {
            var slots = (GoodsType[]) GetGoodsValue<GoodsType[]>(GoodsType.EquipedConsumables).Clone();
            // Unlike weapons there is no swap, so the same consumable can fill both slots.
            slots[slotIndex] = consumableType;
            SetGoodsValue(GoodsType.EquipedConsumables, slots);
        }

        private IGoodsItem<T> Item<T>(GoodsType goodType)
        {
            // T must match the item's value type exactly: GetGoodsValue<long>(GoodsType.Money)
            // throws, because Money is an int item.
            return (IGoodsItem<T>) items[goodType];
        }

        private void Changed<T>(GoodsType goodType)
        {
            // The item is saved before the event is raised with its current value.
            var item = Item<T>(goodType);
            item.SaveGoodsItem();
            events[goodType].RaiseEvent(item.GetGoodsItemEvent());
        }
    }
}
