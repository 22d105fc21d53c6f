using Brarorix.Concept.Common.Pool;
using Brarorix.Concept.Global.Sound;
using UnityEngine;

namespace Brarorix.Concept.Round.Swarm.MobBehaviours
{
	/// <summary>
	/// A melee enemy: walks toward the target along its sector's direction and around the others,
	/// hits the player in reach once per attack period (AttackSpeed attacks a second), and is
	/// removed when its death animation is over.
	/// </summary>
	public class BaseMobBehaviour : IMobBehaviour
	{
		/// <summary>
		/// Units a second at a MovementAnimationSpeed of 1.
		/// </summary>
		protected const float MoveSpeed = 1.5f;
		protected const float AttackDistance = 1.5f;
		protected const float DeathAnimationLength = 1.5f;

		public ISoundManager soundManager;
		public SwarmManager swarmManager;
		public IPoolManager poolManager;

		public virtual bool MoveUpdate(EnemyContainer container, Vector3 target)
		{
			var toTarget = Flat(target - container.Position);
			if (container.IsDead || toTarget.magnitude <= AttackDistance)
				return false;

			var direction = container.CurrentSectorInfo.Direction;
			if (direction == Vector3.zero)
				direction = toTarget.normalized;
			// The avoidance keeps a direction for a while, zero before any was chosen.
			var avoiding = Flat(swarmManager.GetAvoidanceVector(container, direction, toTarget.magnitude)).normalized;
			if (avoiding != Vector3.zero)
				direction = avoiding;

			var transform = container.InitedObject.transform;
			var position = transform.position + direction * (MoveSpeed * container.Stats.MovementAnimationSpeed * Time.deltaTime);
			position.y = container.CurrentSectorInfo.Height;
			transform.position = position;
			transform.rotation = Quaternion.LookRotation(direction);
			container.AnimatorController.UpdateAnimationState(EnemyAnimationState.Move);
			return LeftSector(container);
		}

		public virtual void AttackUpdate(EnemyContainer container, Vector3 target)
		{
			if (container.IsDead || Flat(target - container.Position).magnitude > AttackDistance)
				return;

			StartAttack(container, target);
			if (AttackReady(container))
				swarmManager.HitPlayer(container.Damage, container.Position, "Hit/MeeleHit");
		}

		public void DieUpdate(EnemyContainer container)
		{
			if (container.IsDead && Time.time - container.DieTime >= container.DeadAnimationLength)
				swarmManager.EndEnemyDie(container);
		}

		public bool TransmitHit(EnemyContainer container, float damage, Vector3 hitPoint, bool isHeadshot, bool silent)
		{
			if (container.IsDead)
				return false;

			container.CurrentHP -= damage;
			if (!silent)
				soundManager.Play("Hit/BulletHit", hitPoint);
			if (container.CurrentHP > 0f)
				return false;

			// StartEnemyDie sets its own length when a special death model plays instead.
			container.DieTime = Time.time;
			container.DeadAnimationLength = DeathAnimationLength;
			swarmManager.StartEnemyDie(container, isHeadshot);
			return true;
		}

		public virtual bool CheckTargetInSight(EnemyContainer container)
		{
			return true;
		}

		public virtual void PlayerChangedSector()
		{
		}

		/// <summary>
		/// Faces the target and plays the attack.
		/// </summary>
		protected static void StartAttack(EnemyContainer container, Vector3 target)
		{
			var toTarget = Flat(target - container.Position);
			if (toTarget != Vector3.zero)
				container.InitedObject.transform.rotation = Quaternion.LookRotation(toTarget);
			container.AnimatorController.UpdateAnimationState(EnemyAnimationState.Attack);
		}

		/// <summary>
		/// True once per attack period, which then starts again.
		/// </summary>
		protected static bool AttackReady(EnemyContainer container)
		{
			if (Time.time - container.LastAttackTime < 1f / container.Stats.AttackSpeed)
				return false;
			container.LastAttackTime = Time.time;
			return true;
		}

		protected static Vector3 Flat(Vector3 vector)
		{
			vector.y = 0f;
			return vector;
		}

		/// <summary>
		/// Out of the square of its registered sector (the around-sector info holds the sector
		/// with its position and size); always true with no registered sector.
		/// </summary>
		private static bool LeftSector(EnemyContainer container)
		{
			foreach (var sector in container.AroundSectorsInfo)
			{
				if (sector.ID == container.CurrentSectorInfo.ID)
					return Mathf.Abs(container.Position.x - sector.Position.x) > sector.Radius / 2f
					       || Mathf.Abs(container.Position.z - sector.Position.z) > sector.Radius / 2f;
			}

			return true;
		}
	}
}
