using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Brarorix.Concept.Round.PickUp
{
    /// <summary>
    /// The drop table of an enemy or a boss.
    /// </summary>
    [Serializable]
    public class PickUpStuff
    {
        [SerializeField]
        private List<PickUpDrop> dropTable = new List<PickUpDrop>();

        /// <summary>
        /// Picks at most one entry: each entry's Chance is its probability, so with chances 0.5
        /// and 0.25 the first drops half the time, the second a quarter, nothing the rest.
        /// Returns null when nothing drops.
        /// </summary>
        public PickUpDrop GetDropStuff()
        {
            if (dropTable == null)
                return null;

            var roll = Random.value;
            var accumulated = 0f;
            foreach (var drop in dropTable)
            {
                accumulated += drop.Chance;
                if (roll < accumulated)
                    return drop;
            }

            return null;
        }
    }

    [Serializable]
    public class PickUpDrop
    {
        public GameObject PickUpPrefab;
        public int MoneyCount;
        [Range(0f, 1f)]
        public float Chance;
    }
}
