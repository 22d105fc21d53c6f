namespace Brarorix.Concept.Global.Start
{
    /// <summary>
    /// The objects and data of the round scene: player, input, inventory, camera, game UI, path map, pickups, marks.
    /// </summary>
    public static class RoundStart
    {
        public static void BuildRound(SceneBuilder builder, string sceneName)
        {
        }
    }
}
