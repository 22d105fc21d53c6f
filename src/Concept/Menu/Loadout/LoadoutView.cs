/*
 * Writes one line per weapon slot from the equipped weapons each time the screen opens. The screen
 * has no controller of its own and hands the start click to the missions view.
 */
using Brarorix.Concept.Common.BaseUIClasses;
using Brarorix.Concept.Global.Goods;
using Brarorix.Concept.Global.Weapons;
using Brarorix.Concept.Menu.Missions;
using Brarorix.Injectro.Core;
using UnityEngine.UI;

namespace Brarorix.Concept.Menu.Loadout
{
    /// <summary>
    /// The equipped weapons, one text a slot; the start button leads to the missions screen.
    /// </summary>
    public class LoadoutView : BaseView, ILoadoutView
    {
        public Text[] WeaponTexts;

        [Inject] private IGoodsManager goodsManager;
        [Inject] private IMissionsView missionsView;

        public override void Open()
        {
            base.Open();
            var weapons = goodsManager.GetEquippedWeapons();
            for (var i = 0; i < WeaponTexts.Length; i++)
            {
                // Texts beyond the equipped array read as Empty, and so do null entries. For
                // example, three texts and two equipped weapons leave the third text Empty.
                var weapon = i < weapons.Length ? weapons[i] : null;
                // The int cast drops any fraction of the power stat before it is shown.
                WeaponTexts[i].text = weapon == null
                    ? "Empty"
                    : "Weapon " + weapon.ID + ", power " + (int) weapon[WeaponStatType.Power];
            }
        }

        public void StartClick()
        {
            missionsView.Open();
        }

        public override IUIController GetCurrentController()
        {
            return null;
        }

        public override ViewType GetViewType()
        {
            return ViewType.Content;
        }
    }
}
