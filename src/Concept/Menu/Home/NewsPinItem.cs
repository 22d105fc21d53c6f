/*
 * Shows or hides a pin's selection highlight, which HomeView uses to mark the current news item.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Brarorix.Concept.Menu.Home
{
    public class NewsPinItem : MonoBehaviour
    {
        public Image SelectedImage;

        public void SetSelected(bool isSelected)
        {
            SelectedImage.gameObject.SetActive(isSelected);
        }
    }
}
