/*
 * Carries no data; it only signals that the boss's health changed after a hit.
 */
namespace Brarorix.Concept.Round.Boss
{
    using Brarorix.Concept.Common;

    public class BossHPChangedEvent : BaseEvent
    {
    }
}
