namespace Brarorix.Concept.Global.Start
{
    /// <summary>
    /// The objects and data of preferences, localization, sound and remote config.
    /// </summary>
    public static class ServicesStart
    {
        public static void BuildInit(SceneBuilder builder)
        {
        }
    }
}
