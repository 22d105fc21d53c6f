using System;

namespace Brarorix.Concept.Global.Goods
{
    /// <summary>
    /// An upgrade of a weapon that is in progress. Equal when weapon and upgrade are the same.
    /// </summary>
    [Serializable]
    public class UpgradeProgressInfo : IEquatable<UpgradeProgressInfo>
    {
        public int WeaponID;
        public int UpgradeIndex;

        public bool Equals(UpgradeProgressInfo other)
        {
            return !ReferenceEquals(other, null) && WeaponID == other.WeaponID && UpgradeIndex == other.UpgradeIndex;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as UpgradeProgressInfo);
        }

        public override int GetHashCode()
        {
            return WeaponID * 397 ^ UpgradeIndex;
        }
    }
}
