/*
 * Shows energy as a row of image fields. The first energyCount fields are active and the rest
 * hidden. The row is painted once after injection and again on every energy change event.
 */
using UnityEngine;
using UnityEngine.UI;
using Brarorix.Injectro.Core;

namespace Brarorix.Concept.Menu.Energy {
    public class EnergyDisplay : MonoBehaviour, IPostResolved {
        public Image[] EnergyFields;
        [Inject] private IEnergyManager energyManager;


        public void PostResolved() {
            RepaintEnergy(energyManager.GetEnergyCount());
            energyManager.AddListener(new EnergyChangeEvent(), (energyEvent) => {
                RepaintEnergy(energyEvent.EnergyCount);
            });
        }

        private void RepaintEnergy(int energyCount) {
            for (int i = 0; i < EnergyFields.Length; i++) {
                var targetField = EnergyFields[i];
                // Field i is shown while energyCount exceeds i, so a count of 3 shows fields 0 to
                // 2. Counts above the field count show them all.
                targetField.gameObject.SetActive(energyCount > i);
            }
        }
    }
}
