namespace Brarorix.Concept.Global.Start
{
    /// <summary>
    /// The objects and data of bosses.
    /// </summary>
    public static class BossStart
    {
        public static void BuildRound(SceneBuilder builder, string sceneName)
        {
        }
    }
}
