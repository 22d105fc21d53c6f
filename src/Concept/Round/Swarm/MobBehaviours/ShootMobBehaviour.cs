using Brarorix.Concept.Common.VisualEffects;
using Brarorix.Concept.Round.Player;
using UnityEngine;

namespace Brarorix.Concept.Round.Swarm.MobBehaviours
{
	/// <summary>
	/// A trooper: walks as a melee enemy until it sees the player within ShootDistance, then
	/// stands there and shoots, with a muzzle flash at its BonesHelper's muzzle.
	/// </summary>
	public class ShootMobBehaviour : BaseMobBehaviour
	{
		private const float ShootDistance = 8f;
		private const float EyeHeight = 1.5f;
		private const string MuzzleFireEffect = "Muzzle fire/Bullet/NPCHeavy";

		public IVFXManager visualEffectsManager;
		public IPlayerManager playerManager;

		private readonly ParentedVFXParameters muzzleFireParameters = new ParentedVFXParameters();
		private float playerSectorChangeTime = -1f;

		/// <summary>
		/// The sight is checked again in the tick in which the player changed sector.
		/// </summary>
		public override bool MoveUpdate(EnemyContainer container, Vector3 target)
		{
			if (container.IsDead)
				return false;
			if (playerSectorChangeTime == Time.time)
				container.TargetInSight = CheckTargetInSight(container);
			if (InRange(container, target))
				return false;
			return base.MoveUpdate(container, target);
		}

		public override void AttackUpdate(EnemyContainer container, Vector3 target)
		{
			if (container.IsDead || !InRange(container, target))
				return;

			StartAttack(container, target);
			if (!AttackReady(container))
				return;
			muzzleFireParameters.Set(MuzzleFireEffect, container.BonesHelper.Muzzle);
			visualEffectsManager.PlayEffect(muzzleFireParameters);
			swarmManager.HitPlayer(container.Damage, container.Position, "Weapon/ShootAuto");
		}

		/// <summary>
		/// Nothing in the way from its eyes to the player's, starting out of its own body.
		/// </summary>
		public override bool CheckTargetInSight(EnemyContainer container)
		{
			var eyes = container.Position + Vector3.up * EyeHeight;
			var toPlayer = playerManager.GetCurrentPlayerPosition() + Vector3.up * EyeHeight - eyes;
			var radius = container.Stats.Radius;
			return !Physics.Raycast(eyes + toPlayer.normalized * radius, toPlayer, out _, toPlayer.magnitude - radius);
		}

		public override void PlayerChangedSector()
		{
			playerSectorChangeTime = Time.time;
		}

		private static bool InRange(EnemyContainer container, Vector3 target)
		{
			return container.TargetInSight && Flat(target - container.Position).magnitude <= ShootDistance;
		}
	}
}
