using System;
using Brarorix.Concept.Global.Goods;
using UnityEngine;

namespace Brarorix.Concept.Global.DailyTasks
{
    /// <summary>
    /// One task of the day: reach CountTarget of TaskType to earn RewardCount of RewardType.
    /// </summary>
    [Serializable]
    public class DailyTask
    {
        public DailyTaskType TaskType;
        /// <summary>
        /// Localization key; its text takes CountTarget as {0}.
        /// </summary>
        public string DescriptionKey;
        public int CountTarget;
        public int CurrentCount;
        public GoodsType RewardType;
        public int RewardCount;
        public bool IsRewardTaken;

        public bool IsComplete
        {
            get { return CurrentCount >= CountTarget; }
        }

        /// <summary>
        /// From 0 to 1, exactly 1 once complete.
        /// </summary>
        public float CurrentProgress
        {
            get { return CountTarget <= 0 ? 1f : Mathf.Clamp01((float)CurrentCount / CountTarget); }
        }
    }
}
