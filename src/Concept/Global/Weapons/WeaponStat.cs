using System;

namespace Brarorix.Concept.Global.Weapons
{
    [Serializable]
    public class WeaponStat
    {
        public WeaponStatType Type;
        public float Value;
    }
}
