/*
 * Shows one upgrade's level and selection state, and reports its index to the view when it is
 * chosen.
 */
namespace Brarorix.Concept.Menu.Upgrade
{
    using UnityEngine;
    using UnityEngine.UI;

    public class WeaponUpgradeUIHelper : MonoBehaviour
    {
        private IUpgradeView view;
        private int index;
        public Text UpgradeName;
        public Text UpgradeValue;
        public Image SelectionImage;

        public void Init(IUpgradeView view, int index)
        {
            this.view = view;
            this.index = index;
        }

        public void UpdateInfo(int value, bool isMaxValue, bool selected)
        {
            // At max level the number is replaced with "MAX!"; otherwise level 3 shows "Lv. 3".
            UpgradeValue.text = !isMaxValue ? string.Format("Lv. {0}", value.ToString()) : "MAX!";
            // The name is visible only while the upgrade is selected.
            UpgradeName.gameObject.SetActive(selected);
            SelectionImage.gameObject.SetActive(selected);
        }

        public void Select()
        {
            view.SelectUpgrade(index);
        }
    }
}
