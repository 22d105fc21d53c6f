namespace Brarorix.Concept.Round.Swarm
{
	/// <summary>
	/// The values of the enemy animator's AnimationState parameter.
	/// </summary>
	public enum EnemyAnimationState
	{
		Idle = 0,
		Die = 1,
		Celebrate = 2,
		Move = 3,
		Attack = 4
	}
}
