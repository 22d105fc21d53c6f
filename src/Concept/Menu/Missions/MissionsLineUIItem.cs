using Brarorix.Concept.Common.BaseUIClasses.CustomizableUI;
using UnityEngine;
using UnityEngine.UI;

namespace Brarorix.Concept.Menu.Missions
{
    /// <summary>
    /// One line's item on the mission map (pooled): name, icon and colours, selection, download
    /// state and line progress. Its clicks go back to the MissionsView given to Init.
    /// </summary>
    public class MissionsLineUIItem : MonoBehaviour
    {
        public Text NameText;
        public Image IconImage;
        public CustomizableElement ColorsElement;
        public GameObject SelectedMark;
        public GameObject HighlightMark;

        public GameObject DownloadPanel;
        public Text DownloadText;

        public GameObject ProgressBar;
        public Slider ProgressSlider;
        public Text ProgressText;

        private MissionsView view;
        private ColorsPack defaultColors;

        public void Init(MissionsView view, string lineName, Sprite icon, ColorsPack colors)
        {
            this.view = view;
            defaultColors = colors;
            NameText.text = lineName;
            IconImage.sprite = icon;
            ColorsElement.Colors = colors;
            SelectedMark.SetActive(false);
            HighlightMark.SetActive(false);
            DownloadPanel.SetActive(false);
            ProgressBar.SetActive(true);
        }

        /// <summary>
        /// Clears the view before the item goes back to the pool.
        /// </summary>
        public void DeInit()
        {
            view = null;
            defaultColors = null;
        }

        public void SelectItem(ColorsPack selectedColors)
        {
            ColorsElement.Colors = selectedColors;
            SelectedMark.SetActive(true);
        }

        public void UnSelectItem()
        {
            ColorsElement.Colors = defaultColors;
            SelectedMark.SetActive(false);
        }

        public void SetHighlightItem(bool isHighlighted)
        {
            HighlightMark.SetActive(isHighlighted);
        }

        public void SetNeedDownload(bool needDownload)
        {
            DownloadPanel.SetActive(needDownload);
        }

        public void SetDownloadText(string text)
        {
            DownloadText.text = text;
        }

        public void HideProgressBar()
        {
            ProgressBar.SetActive(false);
        }

        /// <summary>
        /// Shows value of max, e.g. "3/6".
        /// </summary>
        public void SetLineProgress(int value, int max)
        {
            ProgressBar.SetActive(true);
            ProgressSlider.maxValue = max;
            ProgressSlider.value = value;
            ProgressText.text = value + "/" + max;
        }

        /// <summary>
        /// Bound to the item's button: selects the line.
        /// </summary>
        public void ItemClick()
        {
            view.ItemClicked(this);
        }

        /// <summary>
        /// Bound to the download button: starts the line's download.
        /// </summary>
        public void DownloadClick()
        {
            view.ItemDownloadClicked(this);
        }
    }
}
