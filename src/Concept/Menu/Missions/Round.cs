using System;
using UnityEngine;

namespace Brarorix.Concept.Menu.Missions
{
    /// <summary>
    /// One mission of a line. Declared here so that "Round" in this namespace names this type and
    /// not the namespace Brarorix.Concept.Round.
    /// </summary>
    [Serializable]
    public class Round
    {
        public int ID;
        public int PowerNeed;
        public int EnergyCost;
        public int Reward;
        public int Difficult;

        public string DescriptionKey;
        public string MainTaskKey;
        /// <summary>
        /// Empty sends no level analytics.
        /// </summary>
        public string AnalyticsKey = string.Empty;

        [SelectiveString("SceneNames")]
        public string RoundScene;
        [SelectiveString("SceneNames")]
        public string LocationScene;
        public Sprite LoadingBackground;

        public OverridedWeaponInfo[] OverridedWeapons;
    }
}
