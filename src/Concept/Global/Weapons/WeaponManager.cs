using System.Linq;
using Brarorix.Injectro.Core;
using UnityEngine;

namespace Brarorix.Concept.Global.Weapons
{
    /// <summary>
    /// The weapons' base configs; hands out copies raised by upgrade levels.
    /// </summary>
    [Singleton]
    public class WeaponManager : MonoBehaviour, IWeaponManager
    {
        [SerializeField] private WeaponConfig[] weapons;

        /// <summary>
        /// Null for an unknown id.
        /// </summary>
        public WeaponConfig GetWeapon(int weaponId, int[] upgradeLevels)
        {
            var weapon = weapons.FirstOrDefault(w => w.ID == weaponId);
            return weapon == null ? null : weapon.Upgraded(upgradeLevels);
        }

        public WeaponConfig GetWeaponWithMaxUpgrades(int weaponId)
        {
            var weapon = weapons.FirstOrDefault(w => w.ID == weaponId);
            return weapon == null ? null : weapon.Upgraded(weapon.Stats.Select(s => s.MaxUpgradeLevel).ToArray());
        }
    }
}
