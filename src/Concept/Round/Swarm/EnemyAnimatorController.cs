using UnityEngine;

namespace Brarorix.Concept.Round.Swarm
{
	/// <summary>
	/// Drives an enemy's Animator: its state with a variant of it, and the attack and move
	/// speeds. A state set with lockState stays: later changes are ignored.
	/// </summary>
	public class EnemyAnimatorController
	{
		private static readonly int AnimationStateHash = Animator.StringToHash("AnimationState");
		private static readonly int AnimationVariantHash = Animator.StringToHash("AnimationVariant");
		private static readonly int AttackSpeedHash = Animator.StringToHash("AttackSpeed");
		private static readonly int MoveSpeedHash = Animator.StringToHash("MoveSpeed");

		private readonly Animator animator;
		private EnemyAnimationState currentState;
		private int currentVariant;
		private bool isLocked;

		/// <summary>
		/// Pooled models are reused, so the animator is put back to Idle here.
		/// </summary>
		public EnemyAnimatorController(Animator animator, float attackSpeed, float movementAnimationSpeed)
		{
			this.animator = animator;
			animator.SetFloat(AttackSpeedHash, attackSpeed);
			animator.SetFloat(MoveSpeedHash, movementAnimationSpeed);
			SetState(EnemyAnimationState.Idle, 0);
		}

		public void UpdateAnimationState(EnemyAnimationState state, int variant = 0, bool lockState = false)
		{
			if (isLocked)
				return;

			isLocked = lockState;
			if (state == currentState && variant == currentVariant)
				return;

			SetState(state, variant);
		}

		private void SetState(EnemyAnimationState state, int variant)
		{
			currentState = state;
			currentVariant = variant;
			animator.SetInteger(AnimationVariantHash, variant);
			animator.SetInteger(AnimationStateHash, (int)state);
		}
	}
}
