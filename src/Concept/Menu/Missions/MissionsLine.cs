using System;
using Brarorix.Concept.Common.BaseUIClasses.CustomizableUI;
using UnityEngine;

namespace Brarorix.Concept.Menu.Missions
{
    [Serializable]
    public class MissionsLine
    {
        public int LineID;
        public MissionsLineType LineType;
        public Round[] Rounds;

        /// <summary>
        /// Used by Tournament lines only.
        /// </summary>
        public int TournamentId;

        /// <summary>
        /// Main, Challenge and Boss lines open from this day and month, once round UnlockRoundID
        /// is passed (-1: from the start).
        /// </summary>
        public int UnlockDay;
        public int UnlockMonth;
        public int UnlockRoundID = -1;

        public Vector2 NormalizedPositionOnMap;
        public string LineName;
        public Sprite LineIcon;
        public ColorsPack DefaultLineColors;
        public ColorsPack SelectedLineColors;
    }
}
