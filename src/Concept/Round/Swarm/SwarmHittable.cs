namespace Brarorix.Concept.Round.Swarm
{
	/// <summary>
	/// A hittable part of an enemy; EnemyID is the id of its EnemyContainer.
	/// </summary>
	public class SwarmHittable : Hittable
	{
		public int EnemyID { get; set; }
	}
}
