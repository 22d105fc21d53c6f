using Brarorix.Injectro.Core;
using UnityEngine;

namespace Brarorix.Concept.Round.Swarm
{
	public interface ISwarmManager : IBean, IHitTransmitter
	{
		/// <summary>
		/// Spawns count enemies of the type at random points within spawnAreaSize of the point,
		/// playing the visual effect on each unless it is empty.
		/// </summary>
		void SpawnEnemy(string enemyType, Vector3 point, Quaternion rotation, int count, string spawnVisualEffect, float spawnAreaSize = 0f);

		/// <summary>
		/// An obstacle that the enemies walk around; returns its id.
		/// </summary>
		int AddDynamicObstacle(Vector3 position, float radius);
		void UpdateDynamicObstacle(int id, Vector3 position);
		void RemoveDynamicObstacle(int id);

		/// <summary>
		/// The living enemies celebrate the player's death.
		/// </summary>
		void PlayerLose();
	}
}
