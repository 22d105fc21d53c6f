namespace Brarorix.Concept.Global.Start
{
    /// <summary>
    /// The objects and data of the home screen, options and language, the upgrade screen, the empty popup.
    /// </summary>
    public static class HomeStart
    {
        public static void BuildMenu(SceneBuilder builder)
        {
        }
    }
}
