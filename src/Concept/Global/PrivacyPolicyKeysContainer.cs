namespace Brarorix.Concept.Global
{
    public static class PrivacyPolicyKeysContainer
    {
        /// <summary>
        /// The key stored is the short "PPolicy", not the constant's name.
        /// </summary>
        public const string PrivacyPolicyAcceptedKey = "PPolicy";
    }
}
