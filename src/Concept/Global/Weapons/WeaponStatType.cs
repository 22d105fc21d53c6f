/*
 * The stats a weapon config can be indexed by, as GunShopView does for Power.
 */
namespace Brarorix.Concept.Global.Weapons
{
    public enum WeaponStatType
    {
        FireRate,
        Damage,
        Range,
        Power,
        Stability
    }
}
