namespace Brarorix.Concept.Round.Boss
{
    /// <summary>
    /// The values of the animator's AnimationState parameter.
    /// </summary>
    public enum BossAnimationState
    {
        Idle = 0,
        Move = 1,
        Action = 2,
        Die = 3,
        Celebrate = 4
    }
}
