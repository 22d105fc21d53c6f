namespace Brarorix.Concept.Global
{
    public static class TutorialKeysContainer
    {
        /// <summary>
        /// The key string leaves out the "Key" suffix that the constant name has.
        /// </summary>
        public const string TutorialPassedKey = "TutorialPassed";
    }
}
