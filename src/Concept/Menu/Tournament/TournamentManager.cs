using System;
using Brarorix.Concept.Global;
using Brarorix.Concept.Global.Preference;
using Brarorix.Concept.Global.TimeManager;
using Brarorix.Concept.Menu.Missions;
using Brarorix.Injectro.Core;
using UnityEngine;

namespace Brarorix.Concept.Menu.Tournament
{
    /// <summary>
    /// The player's result in the tournament last played: its points add up round after round, and
    /// a new tournament starts from zero.
    /// </summary>
    public class TournamentManager : MonoBehaviour, ITournamentManager
    {
        [Inject] private IPreferenceManager preferenceManager;
        [Inject] private ITimeManager timeManager;

        /// <summary>
        /// The tournament of the missions data runs all the time.
        /// </summary>
        public bool IsTournamentAvailable(int tournamentId)
        {
            return true;
        }

        public void TournamentMissionCompleted(MissionReward reward, int tournamentId)
        {
            var info = GetPlayerInfo();
            if (info.TournamentId != tournamentId)
            {
                info = new PlayerTournamentInfo { TournamentId = tournamentId };
            }

            info.Points += reward.Total();
            preferenceManager.SaveValue(TournamentKeysContainer.PlayerTournamentInfoKey, info);
            preferenceManager.SaveValue(TournamentKeysContainer.LastTournamentPlayTimeKey, timeManager.GetCurrentDateTime());
        }

        public PlayerTournamentInfo GetPlayerInfo()
        {
            return preferenceManager.LoadValue(TournamentKeysContainer.PlayerTournamentInfoKey, new PlayerTournamentInfo { TournamentId = -1 });
        }
    }

    [Serializable]
    public class PlayerTournamentInfo
    {
        public int TournamentId;
        public int Points;
    }
}
