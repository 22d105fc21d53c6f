namespace Brarorix.Concept.Round.Player
{
    /// <summary>
    /// Paths of rig bones under the player's model, as Transform.Find takes them.
    /// </summary>
    public static class RigPathway
    {
        public const string UpperArmRight = "Rig/UpperArmRight";
        public const string UpperArmLeft = "Rig/UpperArmLeft";
    }
}
