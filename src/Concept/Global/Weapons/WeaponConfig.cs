using System;
using System.Linq;
using UnityEngine;

namespace Brarorix.Concept.Global.Weapons
{
    /// <summary>
    /// One weapon at given upgrade levels: its stats and how it looks and sounds.
    /// </summary>
    [Serializable]
    public class WeaponConfig
    {
        public int ID;
        public Sprite MonochromeSprite;
        public GameObject PreviewModel;
        public int GemPrice;

        public WeaponStat[] Stats;

        [SelectiveString("VisualEffect")]
        public string TracerType;
        [SelectiveString("VisualEffect")]
        public string MuzzleFireType;
        [SelectiveString("SoundTypes")]
        public string ShootSound;

        /// <summary>
        /// Bullets of one shot; the Damage stat is split among them.
        /// </summary>
        public int BulletsCount = 1;
        /// <summary>
        /// Damage factor per Range stat passed beyond the weapon's range.
        /// </summary>
        public float RangeModifier;
        public float StartScatter;
        public float ScatterRecoveryTime;

        /// <summary>
        /// The value of the stat of that type; 0 when the weapon has no such stat.
        /// </summary>
        public float this[WeaponStatType type]
        {
            get
            {
                if (Stats == null)
                {
                    return 0f;
                }

                for (var i = 0; i < Stats.Length; i++)
                {
                    if (Stats[i].Type == type)
                    {
                        return Stats[i].Value;
                    }
                }

                return 0f;
            }
        }

        /// <summary>
        /// A copy whose stat i is raised by upgradeLevels[i] steps (missing levels count as 0, a
        /// level above the stat's top counts as the top).
        /// </summary>
        public WeaponConfig Upgraded(int[] upgradeLevels)
        {
            var config = (WeaponConfig) MemberwiseClone();
            config.Stats = Stats.Select((stat, i) => new WeaponStat
            {
                Type = stat.Type,
                Value = stat.Value + stat.UpgradeStep *
                        (i < upgradeLevels.Length ? Mathf.Clamp(upgradeLevels[i], 0, stat.MaxUpgradeLevel) : 0),
                UpgradeStep = stat.UpgradeStep,
                MaxUpgradeLevel = stat.MaxUpgradeLevel
            }).ToArray();
            return config;
        }
    }
}
