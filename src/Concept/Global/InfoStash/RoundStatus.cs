/*
 * Outcome of a round, kept by InfoStashManager and starting at None.
 */
namespace Brarorix.Concept.Global.InfoStash
{
    public enum RoundStatus
    {
        None,
        Win,
        Lose
    }
}
