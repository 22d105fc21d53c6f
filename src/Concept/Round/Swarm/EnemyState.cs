/*
 * The two states of an enemy: idle or dead.
 */
namespace Brarorix.Concept.Round.Swarm
{
	public enum EnemyState
	{
		Idle,
		Die
	}
}
