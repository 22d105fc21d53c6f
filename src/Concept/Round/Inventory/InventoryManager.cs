using System;
using System.Linq;
using Brarorix.Concept.Global.Goods;
using Brarorix.Concept.Global.InfoStash;
using Brarorix.Concept.Global.Sound;
using Brarorix.Concept.Global.Weapons;
using Brarorix.Concept.Round.Player;
using Brarorix.Concept.Round.Shoot;
using Brarorix.Injectro.Core;
using UnityEngine;

namespace Brarorix.Concept.Round.Inventory
{
    /// <summary>
    /// The weapons of the round: the equipped ones at their upgrade levels (or the ones the round
    /// hands over instead, from the weapon manager), each with its clip. An emptied clip reloads for ReloadTime.
    /// </summary>
    [Singleton]
    public class InventoryManager : MonoBehaviour, IInventoryManager
    {
        public int ClipSize = 30;
        public float ReloadTime = 1.5f;

        [Inject] private IGoodsManager goodsManager;
        [Inject] private IWeaponManager weaponManager;
        [Inject] private IInfoStashManager infoStashManager;
        [Inject] private IShootManager shootManager;
        [Inject] private ISoundManager soundManager;
        [Inject] private IPlayerManager playerManager;

        private WeaponConfig[] weapons;
        private int[] ammo;
        private int currentSlot;
        private float reloadEndTime;

        /// <summary>
        /// In Start, after every bean's PostResolved, so that the shoot manager takes the first
        /// equipped slot's weapon.
        /// </summary>
        private void Start()
        {
            var overrides = infoStashManager.GetOverridedWeaponsInfo();
            weapons = overrides != null && overrides.Length > 0
                ? overrides.Select(info => weaponManager.GetWeapon(info.WeaponID, info.WeaponUpgrades)).ToArray()
                : goodsManager.GetEquippedWeapons();
            ammo = weapons.Select(weapon => ClipSize).ToArray();
            ChooseWeapon(Array.FindIndex(weapons, weapon => weapon != null));
        }

        /// <summary>
        /// An empty slot cannot be chosen.
        /// </summary>
        public void ChooseWeapon(int slot)
        {
            if (slot < 0 || slot >= weapons.Length || weapons[slot] == null)
                return;

            currentSlot = slot;
            if (ammo[slot] == 0)
                reloadEndTime = Time.time + ReloadTime;
            soundManager.Play("Weapon/Change", playerManager.GetCurrentPlayerPosition());
            shootManager.WeaponChanged();
        }

        public WeaponConfig GetCurrentWeaponConfig()
        {
            return weapons[currentSlot];
        }

        public bool AvailableToShoot()
        {
            return ammo[currentSlot] > 0;
        }

        public void DecreaseAmmo()
        {
            if (ammo[currentSlot] == 0)
                return;

            ammo[currentSlot]--;
            if (ammo[currentSlot] > 0)
                return;
            reloadEndTime = Time.time + ReloadTime;
            soundManager.Play("Weapon/Recharge", playerManager.GetCurrentPlayerPosition());
        }

        private void Update()
        {
            if (ammo[currentSlot] > 0 || Time.time < reloadEndTime)
                return;
            ammo[currentSlot] = ClipSize;
        }
    }
}
