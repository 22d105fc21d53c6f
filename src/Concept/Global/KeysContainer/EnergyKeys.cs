/*
 * Constant key names for energy: whether it was increased, its count and the last automatic refill
 * time.
 */
namespace Brarorix.Concept.Global.KeysContainer
{
    public static class EnergyKeys
    {
        public const string EnergyIncreasedKey = "EnergyIncreasedKey";
        public const string EnergyCountKey = "EnergyCountKey";
        public const string LastAutoRefillEnergyTime = "LastAutoRefillEnergyTime";
    }
}
