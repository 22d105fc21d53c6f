namespace Brarorix.Concept.Global.Start
{
    /// <summary>
    /// The objects and data of the daily tasks and the reward popup.
    /// </summary>
    public static class DailyTasksStart
    {
        public static void BuildInit(SceneBuilder builder)
        {
        }

        public static void BuildMenu(SceneBuilder builder)
        {
        }
    }
}
