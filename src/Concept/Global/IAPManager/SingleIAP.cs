/*
 * Serializable configuration for one in-app product and its rewards, kept in the IAPDatabase
 * asset. AvailableTime is in seconds and is added to the current time when round RequiredRoundId
 * is won. RewardCountOrId is passed to GiveUniversalReward as either a count or an id.
 */
using System;
using System.Collections.Generic;
using Brarorix.Concept.Global.Goods;
using UnityEngine;

namespace Brarorix.Concept.Global.IAPManager
{
    [Serializable]
    public class SingleIAP
    {
        public string Id;

        public Sprite ContentSprite;
        public IAPViewTab VewTab;
        public IAPGroupType GroupType;
        public SpecialOfferType SpecialOffer;
        public string SpecialOfferText;
        public bool IsRecommend;
        public float AvailableTime;
        public int RequiredRoundId;
        public string RequiredIAP;
        public float Weight;
        public List<IAPReward> RewardList;
        public string AnalyticId;

    }
    
    [Serializable]
    public class IAPReward
    {
        public GoodsType RewardType;
        public int RewardCountOrId;
    }
}
