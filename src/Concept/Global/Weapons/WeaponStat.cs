using System;

namespace Brarorix.Concept.Global.Weapons
{
    /// <summary>
    /// A stat's base value; each upgrade level adds UpgradeStep, up to MaxUpgradeLevel levels.
    /// </summary>
    [Serializable]
    public class WeaponStat
    {
        public WeaponStatType Type;
        public float Value;
        public float UpgradeStep;
        public int MaxUpgradeLevel;
    }
}
