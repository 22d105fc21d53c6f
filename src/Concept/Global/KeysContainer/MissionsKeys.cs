/*
 * Constant key names for passed rounds, the date a new challenge becomes available, passed support
 * rounds and the current support round index.
 */
namespace Brarorix.Concept.Global.KeysContainer
{
    public static class MissionsKeys
    {
        public const string PassedRoundsKey = "PassedRoundsKey";
        public const string NewChallengeAvailableDateKey = "NewChallengeAvailableDateKey";
        public const string SupportRoundsPassedKey = "SupportRoundsPassedKey";
        public const string SupportRoundsCurrentIndexKey = "SupportRoundsCurrentIndexKey";
    }
}
