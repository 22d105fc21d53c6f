namespace Brarorix.Concept.Global.Start
{
    /// <summary>
    /// The objects and data of energy.
    /// </summary>
    public static class EnergyStart
    {
        public static void BuildInit(SceneBuilder builder)
        {
        }

        public static void BuildMenu(SceneBuilder builder)
        {
        }
    }
}
