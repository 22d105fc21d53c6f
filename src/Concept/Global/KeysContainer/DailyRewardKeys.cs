/*
 * Constant key names for the daily reward's current day index, current week index and last reward
 * time.
 */
namespace Brarorix.Concept.Global.KeysContainer
{
    public static class DailyRewardKeys
    {
        public const string CurrentDayIndexKey = "DailyRewardCurrentDayIndexKey";
        public const string CurrentWeekIndexKey = "DailyRewardCurrentWeekIndexKey";
        public const string LastRewardTimeKey = "DailyRewardLastRewardTimeKey";
    }
}
