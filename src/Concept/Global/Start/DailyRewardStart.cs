namespace Brarorix.Concept.Global.Start
{
    /// <summary>
    /// The objects and data of the daily reward.
    /// </summary>
    public static class DailyRewardStart
    {
        public static void BuildMenu(SceneBuilder builder)
        {
        }
    }
}
