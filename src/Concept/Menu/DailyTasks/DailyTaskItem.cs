/*
 * Pooled row widget for one daily task. InitItem binds the view and task and fills the static
 * texts. The Repaint and SetRewardTakenStatus methods then toggle the progress, action button and
 * taken mark, and a click is forwarded back to the bound view. DeInit drops the bound references
 * before the row goes back to a pool.
 */
using UnityEngine;
using UnityEngine.UI;
using Brarorix.Concept.Global.DailyTasks;

namespace Brarorix.Concept.Menu.DailyTasks {

    public class DailyTaskItem : MonoBehaviour {

        [SerializeField] private Text descriptionText = null;
        [SerializeField] private Image rewardImage = null;
        [SerializeField] private Text rewardCountText = null;
        [SerializeField] private Text percentsText = null;
        [SerializeField] private Button actionButton = null;
        [SerializeField] private Text goButtonText = null;
        [SerializeField] private Text rewardButtonText = null;
        [SerializeField] private Image rewardTakenImage = null;
        [SerializeField] private Color percentDefaultColor;
        [SerializeField] private Color percentMaxColor;

        /// <summary>
        /// These hold the row's bindings. They are set by InitItem and cleared by DeInit, so
        /// ItemActionClick only works between those two calls.
        /// </summary>
        private IDailyTasksView currentView;
        private DailyTask currentTask;


        /// <summary>
        /// This forwards the stored task rather than the clicked object, so the view learns which
        /// task's button was pressed.
        /// </summary>
        public void ItemActionClick() {
            currentView.TaskActionClicked(currentTask);
        }

        public void InitItem(IDailyTasksView view, DailyTask task, string description, Sprite rewardIcon, string rewardText) {
            currentView = view;
            currentTask = task;
            descriptionText.text = description;
            rewardImage.sprite = rewardIcon;
            rewardCountText.text = rewardText;
        }

        /// <summary>
        /// Clearing the bindings keeps a row that has been returned to the pool from pointing at
        /// its former view and task.
        /// </summary>
        public void DeInit() {
            currentView = null;
            currentTask = null;
        }

        public void RepaintPercentsText(bool isActive, string percents, bool isMax) {
            percentsText.gameObject.SetActive(isActive);
            percentsText.text = percents;
            // The max color is used only when the caller flags full progress; every other value
            // gets the default color.
            percentsText.color = isMax ? percentMaxColor : percentDefaultColor;
        }

        public void RepaintActionButton(bool isActive, bool canTakeReward) {
            actionButton.gameObject.SetActive(isActive);
            // The go label and the reward label are mutually exclusive, so exactly one of them
            // shows on the button.
            goButtonText.gameObject.SetActive(!canTakeReward);
            rewardButtonText.gameObject.SetActive(canTakeReward);
        }

        public void SetRewardTakenStatus(bool isTaken) {
            rewardTakenImage.gameObject.SetActive(isTaken);
        }
    }
}
