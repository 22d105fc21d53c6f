namespace Brarorix.Concept.Global.Start
{
    /// <summary>
    /// The objects and data of the enemy swarm and the round's scenario.
    /// </summary>
    public static class SwarmStart
    {
        public static void BuildRound(SceneBuilder builder, string sceneName)
        {
        }
    }
}
