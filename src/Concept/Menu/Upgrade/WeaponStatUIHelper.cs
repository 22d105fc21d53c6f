/*
 * Shows one weapon stat as text and, when both sliders are assigned, as a pair of bars for the
 * current and the upgraded value. SetMaxValue gives both sliders one scale, and UpdateStat writes
 * the label and the bar values.
 */
namespace Brarorix.Concept.Menu.Upgrade
{
    using Brarorix.Concept.Global.Weapons;
    using UnityEngine;
    using UnityEngine.UI;

    public class WeaponStatUIHelper : MonoBehaviour
    {
        public WeaponStatType Type;
        public Text Value;

        public string Format1 = "{0:F1}";
        public string Format2 = "{0:F1}{1}{2:F1}";
        public float MinDif = 0.1f;

        public Slider CurrentSlider;
        public Slider UpgradedSlider;

        public void SetMaxValue(float maxValue)
        {
            if (CurrentSlider == null || UpgradedSlider == null)
            {
                return;
            }

            CurrentSlider.maxValue = UpgradedSlider.maxValue = maxValue;
        }

        public void UpdateStat(float currentValue, float nextValue, string divider, bool nextValueInsteadOfDif = false)
        {
            var dif = nextValue - currentValue;

            // A change no larger than MinDif, including any drop, shows only the current value;
            // with the defaults, going from 5 to 5.05 prints "5.0".
            if (dif <= MinDif)
            {
                Value.text = string.Format(Format1, currentValue);
            }
            else if (nextValueInsteadOfDif)
            {
                Value.text = string.Format(Format2, currentValue, divider, nextValue);
            }
            else
            {
                // The default case shows the gain: current 5, next 7.5 and divider " +" give "5.0
                // +2.5".
                Value.text = string.Format(Format2, currentValue, divider, dif);
            }

            if (CurrentSlider == null || UpgradedSlider == null)
            {
                return;
            }

            CurrentSlider.value = currentValue;
            UpgradedSlider.value = nextValue;
        }
    }
}
