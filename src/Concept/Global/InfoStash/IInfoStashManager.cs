/*
 * Declares one getter and setter pair for each value one scene hands to the next, so the scene
 * that writes a value and the scene that reads it share only this bean. The interface fixes no
 * order between the calls, and it gives no way to clear a value.
 */
using Brarorix.Concept.Menu.Missions;
using Brarorix.Injectro.Core;

namespace Brarorix.Concept.Global.InfoStash
{
    /// <summary>
    /// What one scene hands to the next: the round started from the menu, and its result back.
    /// </summary>
    public interface IInfoStashManager : IBean
    {
        int GetRoundID();
        void SetRoundID(int roundId);

        int GetLineID();
        void SetLineID(int lineId);

        MissionsLineType GetLineType();
        void SetLineType(MissionsLineType lineType);

        RoundStatus GetRoundStatus();
        void SetRoundStatus(RoundStatus status);

        MissionReward GetRewardForRound();
        void SetRewardForRound(MissionReward reward);

        string GetRoundTask();
        void SetRoundTask(string task);
        string GetRoundDescription();
        void SetRoundDescription(string description);

        int GetRoundPower();
        void SetRoundPower(int power);

        OverridedWeaponInfo[] GetOverridedWeaponsInfo();
        void SetOverridedWeaponsInfo(OverridedWeaponInfo[] weaponsInfo);
    }
}
