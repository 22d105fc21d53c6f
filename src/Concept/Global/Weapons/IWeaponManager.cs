/*
 * Bean interface that resolves a weapon's config by ID, either at given upgrade levels or fully
 * upgraded.
 */
using Brarorix.Injectro.Core;

namespace Brarorix.Concept.Global.Weapons
{
    public interface IWeaponManager : IBean
    {
        WeaponConfig GetWeapon(int weaponId, int[] upgradeLevels);
        WeaponConfig GetWeaponWithMaxUpgrades(int weaponId);
    }
}
