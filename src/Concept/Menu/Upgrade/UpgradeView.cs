/*
 * OpenOnEquipedSlot builds the weapon list and remembers the slot. DrawWeapons marks the equipped
 * and the selected weapons. SelectUpgrade redraws the upgrades and stats for the selected weapon.
 * Item i of the list, weapons[i] and the index given to SelectWeapon all mean the same weapon, so
 * the list must exist before any selection is made.
 */
namespace Brarorix.Concept.Menu.Upgrade
{
    using System.Collections.Generic;
    using System.Linq;
    using Brarorix.Concept.Common.BaseUIClasses;
    using Brarorix.Concept.Common.Pool;
    using Brarorix.Concept.Global.Goods;
    using Brarorix.Concept.Global.Weapons;
    using Brarorix.Injectro.Core;
    using UnityEngine;

    /// <summary>
    /// Lists the bought weapons, the selected weapon's upgrades (upgrade i raises stat i) and its
    /// stats with the gain the selected upgrade's next level would bring. Opened on an equipped
    /// slot, a selected weapon is equipped in that slot; on an empty slot none is selected.
    /// </summary>
    public class UpgradeView : BaseView, IUpgradeView
    {
        [Inject] private IGoodsManager goodsManager;
        [Inject] private IWeaponManager weaponManager;
        [Inject] private IPoolManager poolManager;

        [SerializeField] private RectTransform weaponsPlace;
        [SerializeField] private WeaponUIItem weaponItemPrefab;
        [SerializeField] private WeaponUpgradeUIHelper[] upgrades;
        [SerializeField] private WeaponStatUIHelper[] stats;

        private readonly List<WeaponUIItem> weaponItems = new List<WeaponUIItem>();
        /// <summary>
        /// Bought weapons fetched on open; their indexes match weaponItems.
        /// </summary>
        private List<WeaponConfig> weapons;
        /// <summary>
        /// Index into weapons, or -1 when the slot was empty; SelectUpgrade reads it.
        /// </summary>
        private int selectedWeapon;
        private int slot;

        public override IUIController GetCurrentController()
        {
            return null;
        }

        public override ViewType GetViewType()
        {
            return ViewType.PopUp;
        }

        public override void Close()
        {
            weaponItems.ForEach(item => poolManager.ReturnToPool(item));
            weaponItems.Clear();
            base.Close();
        }

        public void OpenOnEquipedSlot(int slotIndex)
        {
            // Open runs before the items are built.
            Open();
            slot = slotIndex;
            weapons = goodsManager.GetBoughtWeapons();
            foreach (var weapon in weapons)
            {
                var item = poolManager.GetFromPool(weaponItemPrefab);
                item.transform.SetParent(weaponsPlace);
                weaponItems.Add(item);
            }
            // An empty slot gives null here, which leads to no selection.
            var equipped = goodsManager.GetEquippedWeapons()[slotIndex];
            // FindIndex gives -1 if the equipped weapon is not among the bought ones, the same
            // result as an empty slot.
            DrawWeapons(equipped == null ? -1 : weapons.FindIndex(weapon => weapon.ID == equipped.ID));
        }

        public void SelectWeapon(int index)
        {
            // Equips the chosen weapon into the slot the popup was opened on, then redraws with
            // that weapon selected.
            goodsManager.ChangeEquippedWeapons(weapons[index].ID, slot);
            DrawWeapons(index);
        }

        private void DrawWeapons(int index)
        {
            selectedWeapon = index;
            // IDs of the weapons equipped in any slot, with empty slots skipped, so an item is
            // marked equipped whichever slot holds it.
            var equipped = goodsManager.GetEquippedWeapons().Where(w => w != null).Select(w => w.ID).ToList();
            for (var i = 0; i < weaponItems.Count; i++)
            {
                weaponItems[i].InitItem(this, i, weapons[i].MonochromeSprite, equipped.Contains(weapons[i].ID), i == index, false);
            }
            // With no selection, the upgrade and stat panels are left as they were; otherwise the
            // first upgrade is selected.
            if (index >= 0)
                SelectUpgrade(0);
        }

        public void SelectUpgrade(int index)
        {
            var weaponId = weapons[selectedWeapon].ID;
            var levels = goodsManager.GetWeaponUpgradesLevels(weaponId);
            var current = weaponManager.GetWeapon(weaponId, levels);
            // Works on a clone, so the preview does not write into the levels array that was
            // returned.
            var nextLevels = (int[])levels.Clone();
            // Example: levels {2,0,1} with index 0 give nextLevels {3,0,1}.
            nextLevels[index]++;
            var next = weaponManager.GetWeapon(weaponId, nextLevels);
            // The fully upgraded weapon, whose values set each stat bar's maximum.
            var max = weaponManager.GetWeaponWithMaxUpgrades(weaponId);
            for (var i = 0; i < upgrades.Length; i++)
            {
                upgrades[i].Init(this, i);
                // Upgrade i is named after stat i of the current weapon, so the upgrades array is
                // read in step with the stats and levels.
                upgrades[i].UpgradeName.text = current.Stats[i].Type.ToString();
                // Passes the level, whether it has reached that stat's max upgrade level, and
                // whether this upgrade is the selected one.
                upgrades[i].UpdateInfo(levels[i], levels[i] >= current.Stats[i].MaxUpgradeLevel, i == index);
            }
            foreach (var stat in stats)
            {
                stat.SetMaxValue(max[stat.Type]);
                // Shows the current value against the value with the selected upgrade one level
                // higher, passing + as the sign.
                stat.UpdateStat(current[stat.Type], next[stat.Type], "+");
            }
        }
    }
}
