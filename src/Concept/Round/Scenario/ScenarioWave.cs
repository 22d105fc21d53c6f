using System;

namespace Brarorix.Concept.Round.Scenario
{
    /// <summary>
    /// One wave of the round's scenario: what it spawns at which spawn points.
    /// </summary>
    [Serializable]
    public class ScenarioWave
    {
        public WaveSpawn[] Spawns;
    }

    [Serializable]
    public class WaveSpawn
    {
        [SelectiveString("MobNames")]
        public string Enemy;
        /// <summary>
        /// An index into ScenarioManager.SpawnPoints.
        /// </summary>
        public int SpawnPoint;
        public int Count;
    }
}
