/*
 * Puts a global EnergyManager on the Init scene. In the Menu scene it builds the energy display
 * with a fixed row of slot images, the energy count view, and an inactive low-power view with a
 * fixed message.
 */
using Brarorix.Concept.Menu.Energy;
using Brarorix.Concept.Menu.LowPower;
using UnityEngine.UI;

namespace Brarorix.Concept.Global.Start
{
    /// <summary>
    /// The objects and data of energy.
    /// </summary>
    public static class EnergyStart
    {
        /// <summary>
        /// As many fields as the raised maximum.
        /// </summary>
        private const int EnergyFieldsCount = 12;

        public static void BuildInit(SceneBuilder builder)
        {
            builder.Add<EnergyManager>(builder.Global("EnergyManager"));
        }

        public static void BuildMenu(SceneBuilder builder)
        {
            var display = builder.Ui<EnergyDisplay>(null, "EnergyDisplay");
            // The display gets 12 images, named Energy1 to Energy12, one per slot.
            display.EnergyFields = new Image[EnergyFieldsCount];
            for (var i = 0; i < EnergyFieldsCount; i++)
                display.EnergyFields[i] = builder.Add<Image>(builder.Object("Energy" + (i + 1), display.transform, true, true));

            var energyView = builder.Add<EnergyView>(builder.Object("EnergyView", null, false, true));
            SceneBuilder.Set(energyView, "energyText", DailyTasksStart.Label(builder, energyView.transform, "Energy"));

            // The low-power view's label is not kept in a field; only its fixed text matters.
            var lowPowerView = builder.Add<LowPowerView>(builder.Object("LowPowerView", null, false, true));
            DailyTasksStart.Label(builder, lowPowerView.transform, "Message", "YOUR WEAPONS ARE TOO WEAK FOR THIS ROUND. UPGRADE THEM!");
        }
    }
}
