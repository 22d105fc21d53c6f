/*
 * One row of the language list: Init sets its font and name and clears the selection mark, clicks
 * report the row to the owning view, and the view toggles the mark.
 */
using Brarorix.Concept.Menu.Options;
using UnityEngine;
using UnityEngine.UI;

namespace Brarorix.Concept.Menu.Options
{
    public class LanguageItem : MonoBehaviour
    {
        public Text LanguageNameText;
        public Image SelectedLanguageImage;

        private ILanguageView currentView;

        public void Init(ILanguageView view, string languageName, Font font)
        {
            currentView = view;
            LanguageNameText.font = font;
            LanguageNameText.text = languageName;
            SelectedLanguageImage.gameObject.SetActive(false);
        }

        public void ItemClick()
        {
            // Needs Init to have run first, since currentView is set only there.
            currentView.LanguageItemClick(this);
        }

        public void SetSelectedItemStatus(bool status)
        {
            SelectedLanguageImage.gameObject.SetActive(status);
        }
    }
}
