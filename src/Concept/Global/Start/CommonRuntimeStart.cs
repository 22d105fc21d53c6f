namespace Brarorix.Concept.Global.Start
{
    /// <summary>
    /// The objects and data of the common runtime: panels, pool, events, main thread, time, scene loading, info stash, effects.
    /// </summary>
    public static class CommonRuntimeStart
    {
        public static void BuildInit(SceneBuilder builder)
        {
        }
    }
}
