/*
 * Movement states: idle, moving and slowing down.
 */
namespace Brarorix.Concept.Round.MovementAssistant
{
    public enum MoveState
    {
        Idle,
        Move,
        SlowDown
    }
}
