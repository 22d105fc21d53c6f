using Brarorix.Concept.Global.Weapons;
using Brarorix.Injectro.Core;

namespace Brarorix.Concept.Round.Inventory
{
    public interface IInventoryManager : IBean
    {
        WeaponConfig GetCurrentWeaponConfig();

        /// <summary>
        /// False while the current weapon reloads.
        /// </summary>
        bool AvailableToShoot();

        /// <summary>
        /// One shot's ammo out of the current clip.
        /// </summary>
        void DecreaseAmmo();
    }
}
