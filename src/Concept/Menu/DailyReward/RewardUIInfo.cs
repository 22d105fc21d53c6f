/*
 * Shows one reward by copying a RewardInfo's sprite into ItemImage and its count, as text, into
 * ItemCount.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Brarorix.Concept.Menu.DailyReward {

    public class RewardUIInfo : MonoBehaviour {

        public Image ItemImage;
        public Text ItemCount;

        public void SetReward(RewardInfo rewardInfo) {
            ItemImage.sprite = rewardInfo.Image;
            ItemCount.text = rewardInfo.Count.ToString();
        }
    }
}
