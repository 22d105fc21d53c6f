/*
 * Purchase outcome; a default instance means failure with no rewards.
 */
using System.Collections.Generic;
using Brarorix.Concept.Common;

namespace Brarorix.Concept.Global.IAPManager
{
    public class IAPResultEvent : BaseEvent
    {
        public List<IAPReward> RewardList;
        public bool Success;
    }
}
