namespace Brarorix.Concept.Global.KeysContainer
{
    public static class OptionsKeys
    {
        public const string IsAutoAttackKey = "IsAutoAttackKey";
        /// <summary>
        /// True once the player has changed auto attack; until then the remote value is used.
        /// </summary>
        public const string IsAutoAttackChanged = "IsAutoAttackChanged";
        public const string LanguageKey = "LanguageKey";
    }
}
