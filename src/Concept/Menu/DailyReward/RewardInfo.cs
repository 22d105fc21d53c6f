/*
 * A serializable reward icon sprite and count, one per drawn reward item.
 */
using System;
using UnityEngine;

namespace Brarorix.Concept.Menu.DailyReward {

    [Serializable]
    public class RewardInfo {

        public Sprite Image;
        public int Count;
    }
}
