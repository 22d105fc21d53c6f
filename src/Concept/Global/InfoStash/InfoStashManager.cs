/*
 * Holds the chosen round's data in plain fields, each with one getter and one setter, so whatever
 * one scene sets is read back unchanged by the next. Nothing is checked or persisted. Every setter
 * replaces the stored value, and every getter returns it as stored.
 */
using Brarorix.Concept.Menu.Missions;
using UnityEngine;

namespace Brarorix.Concept.Global.InfoStash
{
    /// <summary>
    /// A global bean: what the menu sets survives the load of the round scene, and back.
    /// </summary>
    public class InfoStashManager : MonoBehaviour, IInfoStashManager
    {
        /// <summary>
        /// GetRoundID returns -1 until SetRoundID is called, and lineId below starts at -1 in the
        /// same way.
        /// </summary>
        private int roundId = -1;
        private int lineId = -1;
        private MissionsLineType lineType;
        /// <summary>
        /// Until it is set, this is RoundStatus.None, the enum's first member. The reward, string
        /// and array fields below start as null, and roundPower starts at 0.
        /// </summary>
        private RoundStatus roundStatus;
        private MissionReward reward;
        private string roundTask;
        private string roundDescription;
        private int roundPower;
        private OverridedWeaponInfo[] overridedWeapons;

        public int GetRoundID() { return roundId; }
        public void SetRoundID(int roundId) { this.roundId = roundId; }

        public int GetLineID() { return lineId; }
        public void SetLineID(int lineId) { this.lineId = lineId; }

        public MissionsLineType GetLineType() { return lineType; }
        public void SetLineType(MissionsLineType lineType) { this.lineType = lineType; }

        public RoundStatus GetRoundStatus() { return roundStatus; }
        public void SetRoundStatus(RoundStatus status) { roundStatus = status; }

        public MissionReward GetRewardForRound() { return reward; }
        public void SetRewardForRound(MissionReward reward) { this.reward = reward; }

        public string GetRoundTask() { return roundTask; }
        public void SetRoundTask(string task) { roundTask = task; }

        public string GetRoundDescription() { return roundDescription; }
        public void SetRoundDescription(string description) { roundDescription = description; }

        public int GetRoundPower() { return roundPower; }
        public void SetRoundPower(int power) { roundPower = power; }

        /// <summary>
        /// Returns the very array passed to the setter, not a copy, so any change to its elements
        /// is seen by every holder.
        /// </summary>
        public OverridedWeaponInfo[] GetOverridedWeaponsInfo() { return overridedWeapons; }
        public void SetOverridedWeaponsInfo(OverridedWeaponInfo[] weaponsInfo) { overridedWeapons = weaponsInfo; }
    }
}
