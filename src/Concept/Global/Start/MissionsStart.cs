namespace Brarorix.Concept.Global.Start
{
    /// <summary>
    /// The objects and data of the missions.
    /// </summary>
    public static class MissionsStart
    {
        public static void BuildInit(SceneBuilder builder)
        {
        }

        public static void BuildMenu(SceneBuilder builder)
        {
        }
    }
}
