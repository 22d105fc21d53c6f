/*
 * Draws one slot of the weapon list: its icon, an add marker, the equipped and selection markers,
 * and a dimmed or full icon tint. InitItem binds the slot to its view and list index, so Select
 * can report the choice back to the view.
 */
namespace Brarorix.Concept.Menu.Upgrade
{
    using UnityEngine;
    using UnityEngine.UI;

    public class WeaponUIItem : MonoBehaviour
    {
        public GameObject PlusIcon;
        public GameObject EquipedIcon;
        public GameObject SelectionIcon;
        public Image IconImage;

        public Color SelectedWeaponIconColor = Color.white;
        public Color UnselectedWeaponIconColor = new Color(0.65f, 0.65f, 0.65f);
        private IUpgradeView view;
        private int index;

        /// <summary>
        /// Stores the view and the weapon's list index that Select reports back, then draws the item.
        /// </summary>
        public void InitItem(IUpgradeView view, int index, Sprite icon, bool equipped, bool selected, bool addItem)
        {
            this.view = view;
            this.index = index;
            UpdateItem(icon, equipped, selected, addItem);
        }

        public void UpdateItem(Sprite icon, bool equipped, bool selected, bool addItem)
        {
            PlusIcon.SetActive(addItem);
            // With no sprite the icon image is hidden, as for an empty slot.
            IconImage.gameObject.SetActive(icon != null);
            IconImage.sprite = icon;
            IconImage.color = !selected ? UnselectedWeaponIconColor : SelectedWeaponIconColor;
            EquipedIcon.SetActive(equipped);
            // An add slot never shows the selection marker, even when selected is true.
            SelectionIcon.SetActive(addItem ? false : selected);
        }

        public void Select()
        {
            view.SelectWeapon(index);
        }

    }
}
