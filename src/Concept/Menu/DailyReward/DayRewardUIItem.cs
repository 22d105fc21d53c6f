/*
 * Builds one day's cell in a daily reward strip. SetItem moves the reward widgets it is given
 * under RewardListPlace and sizes the cell's preferred width to fit them. It then tints the
 * border, day number and title by state. The current-reward state wins over accepted and
 * not-accepted when picking colors, while the accepted mark and the gradients each depend on one
 * flag alone.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Brarorix.Concept.Common.BaseUIClasses.CustomizableUI;

namespace Brarorix.Concept.Menu.DailyReward {

    public class DayRewardUIItem : MonoBehaviour {

        public LayoutElement CurrentLayoutElement;
        public List<Image> Gradients;
        public Text Title;
        public Text CurrentDayText;
        public Image Border;
        public Image AcceptedMark;
        public RectTransform RewardListPlace;

        [Space(height: 10f)]
        public PaletteColor AcceptedContourColor;
        public PaletteColor NotAcceptedContourColor;
        public PaletteColor SelectedContourColor;

        [Space(height: 10f)]
        public PaletteColor AcceptedTitleColor;
        public PaletteColor NotAcceptedTitleColor;
        public PaletteColor SelectedTitleColor;

        [Space(height: 10f)]
        public float RewardWidth;
        public float Spacing;


        public void SetItem(List<RewardUIInfo> rewardInfoInstancesList, bool isAccepted, int dayNumber, bool isCurrentReward) {
            // The width fits N rewards and the N-1 gaps between them. For example, 3 rewards with
            // RewardWidth 100 and Spacing 10 give 300 + 20 = 320.
            CurrentLayoutElement.preferredWidth = RewardWidth * rewardInfoInstancesList.Count + Spacing * (rewardInfoInstancesList.Count - 1);
            for (int i = 0; i < rewardInfoInstancesList.Count; i++) {
                rewardInfoInstancesList[i].transform.SetParent(RewardListPlace);
                // SetParent keeps the world transform by default, so scale and position are reset
                // to give each reward unit scale at the origin of the new parent.
                rewardInfoInstancesList[i].transform.localScale = Vector3.one;
                rewardInfoInstancesList[i].transform.localPosition = Vector3.zero;
            }
            // Only the current day's cell shows its gradients; every other cell hides them.
            Gradients.ForEach(item => item.enabled = isCurrentReward);
            Border.color = (isCurrentReward) ? SelectedContourColor.Color : ((isAccepted) ? AcceptedContourColor.Color : NotAcceptedContourColor.Color);
            Color titleColor = (isCurrentReward) ? SelectedTitleColor.Color : ((isAccepted) ? AcceptedTitleColor.Color : NotAcceptedTitleColor.Color);
            CurrentDayText.color = titleColor;
            Title.color = titleColor;
            AcceptedMark.enabled = isAccepted;
            CurrentDayText.text = dayNumber.ToString();
        }
    }
}
