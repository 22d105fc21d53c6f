using UnityEngine;

namespace Brarorix.Concept.Round.Swarm.MobBehaviours
{
	/// <summary>
	/// How the enemies of one behaviour type move, attack, take hits and die. One instance serves
	/// every enemy of its type.
	/// </summary>
	public interface IMobBehaviour
	{
		/// <summary>
		/// Returns true when the enemy moved into another sector.
		/// </summary>
		bool MoveUpdate(EnemyContainer container, Vector3 target);

		void AttackUpdate(EnemyContainer container, Vector3 target);
		void DieUpdate(EnemyContainer container);

		/// <summary>
		/// Returns true when the hit killed the enemy.
		/// </summary>
		bool TransmitHit(EnemyContainer container, float damage, Vector3 hitPoint, bool isHeadshot, bool silent);

		bool CheckTargetInSight(EnemyContainer container);

		/// <summary>
		/// Told when the player moves into another sector.
		/// </summary>
		void PlayerChangedSector();
	}
}
