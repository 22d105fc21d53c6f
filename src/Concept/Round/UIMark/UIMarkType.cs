/*
 * Kinds of on-screen mark; only a waypoint is defined.
 */
namespace Brarorix.Concept.Round.UIMark
{
    public enum UIMarkType
    {
        Waypoint
    }
}
