namespace Brarorix.Concept.Global
{
    public static class DailyTasksKeysContainer
    {
        /// <summary>
        /// The string differs from the constant's name, so keep the string if the constant is
        /// renamed.
        /// </summary>
        public const string LastRefreshTasksKey = "LastRefreshDailyTasks";
        public const string LastTasksKey = "LastDailyTasksKey";
    }
}
