/*
 * Fills the reward text from a MissionReward and only then opens, so the text is in place before
 * the popup shows. The win and lose popups share this code.
 */
using Brarorix.Concept.Common.BaseUIClasses;
using Brarorix.Concept.Menu.Missions;
using UnityEngine.UI;

namespace Brarorix.Concept.Menu.Result
{
    /// <summary>
    /// A popup showing what the last round paid.
    /// </summary>
    public abstract class ResultView : BaseView
    {
        public Text RewardText;

        public void ShowResult(MissionReward reward)
        {
            // The total comes from the reward's own Total and is shown after its parts.
            RewardText.text = "Mission " + reward.MissionPoints + ", kills " + reward.KillCount + ", headshots " +
                              reward.HeadshotCount + ", total " + reward.Total();
            Open();
        }

        public override IUIController GetCurrentController()
        {
            return null;
        }

        public override ViewType GetViewType()
        {
            return ViewType.PopUp;
        }
    }
}
