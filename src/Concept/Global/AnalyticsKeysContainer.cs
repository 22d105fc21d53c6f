/*
 * Two constant strings; each value is its field name with "Key" dropped.
 */
namespace Brarorix.Concept.Global
{
    public static class AnalyticsKeysContainer
    {
        public const string FirstOpenDateTimeKey = "FirstOpenDateTime";
        public const string TotalPlayTimeKey = "TotalPlayTime";
    }
}
