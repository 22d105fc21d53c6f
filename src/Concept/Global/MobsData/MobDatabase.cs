using System.Collections.Generic;
using UnityEngine;

namespace Brarorix.Concept.Global.MobsData
{
    public class MobDatabase : ScriptableObject
    {
        public List<MobStats> MobList = new List<MobStats>();

        /// <summary>
        /// Throws for a name that no mob of the database has.
        /// </summary>
        public MobStats GetMobStats(string name)
        {
            foreach (var mob in MobList)
            {
                if (mob.Name == name)
                    return mob;
            }

            throw new KeyNotFoundException("Mob " + name + " not found in the mob database");
        }
    }
}
