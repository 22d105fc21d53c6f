using System;

namespace Brarorix.Concept.Menu.Missions
{
    /// <summary>
    /// A weapon that a round hands to the player instead of the equipped ones, at these upgrade
    /// levels.
    /// </summary>
    [Serializable]
    public class OverridedWeaponInfo
    {
        public int WeaponID;
        public int[] WeaponUpgrades;
    }
}
