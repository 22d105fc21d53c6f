using UnityEngine;

namespace Brarorix.Concept.Round.Swarm
{
	/// <summary>
	/// A copy of an enemy's state for callers outside the swarm. ID -1 means no such enemy.
	/// </summary>
	public class EnemyContainerInfo
	{
		public readonly int ID = -1;
		public readonly string EnemyType;
		public readonly Vector3 Position;
		public readonly float CurrentHP;
		public readonly float MaxHP;
		public readonly bool IsDead;

		public EnemyContainerInfo()
		{
		}

		public EnemyContainerInfo(EnemyContainer container)
		{
			ID = container.ID;
			EnemyType = container.EnemyType;
			Position = container.Position;
			CurrentHP = container.CurrentHP;
			MaxHP = container.MaxHP;
			IsDead = container.IsDead;
		}
	}
}
