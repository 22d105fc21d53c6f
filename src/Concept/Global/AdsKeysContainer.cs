/*
 * Holds one constant string, IsAdsFree, whose value matches its name.
 */
namespace Brarorix.Concept.Global
{
    public static class AdsKeysContainer
    {
        public const string IsAdsFree = "IsAdsFree";
    }
}
