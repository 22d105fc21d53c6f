namespace Brarorix.Concept.Global.Start
{
    /// <summary>
    /// The objects and data of shooting, the location's environment objects and the available area.
    /// </summary>
    public static class ShootStart
    {
        public static void BuildRound(SceneBuilder builder, string sceneName)
        {
        }
    }
}
