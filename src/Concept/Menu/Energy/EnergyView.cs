/*
 * Popup that shows energy as current count over maximum and has no controller of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using Brarorix.Injectro.Core;
using Brarorix.Concept.Common.BaseUIClasses;

namespace Brarorix.Concept.Menu.Energy {

    /// <summary>
    /// Popup showing the energy count and maximum; its button calls Close.
    /// </summary>
    public class EnergyView : BaseView, IEnergyView, IBean {

        [SerializeField] private Text energyText = null;
        [Inject] private IEnergyManager energyManager;


        public override void Open() {
            // The text is built before base.Open, for example "3/5", and is refreshed only when
            // the popup opens.
            energyText.text = energyManager.GetEnergyCount() + "/" + energyManager.GetEnergyMaxCount();
            base.Open();
        }

        public override IUIController GetCurrentController() {
            // Returns null because this view has no controller.
            return null;
        }

        public override ViewType GetViewType() {
            return ViewType.PopUp;
        }
    }
}
