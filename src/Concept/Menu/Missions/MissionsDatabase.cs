using UnityEngine;

namespace Brarorix.Concept.Menu.Missions
{
    public class MissionsDatabase : ScriptableObject
    {
        public MissionsLine[] Lines;

        /// <summary>
        /// Null when no line has that id.
        /// </summary>
        public MissionsLine GetLineByID(int lineID)
        {
            for (var i = 0; i < Lines.Length; i++)
            {
                if (Lines[i].LineID == lineID)
                {
                    return Lines[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Searches the rounds of every line; null when no round has that id.
        /// </summary>
        public Round GetRoundByID(int roundID)
        {
            for (var i = 0; i < Lines.Length; i++)
            {
                var rounds = Lines[i].Rounds;
                for (var j = 0; j < rounds.Length; j++)
                {
                    if (rounds[j].ID == roundID)
                    {
                        return rounds[j];
                    }
                }
            }

            return null;
        }
    }
}
