/*
 * Drives a boss Animator through its parameters and run-time clip overrides. The constructor wraps
 * the Animator's controller in an AnimatorOverrideController. This lets StartAction and AnimateHit
 * put new clips into the Action and Hit slots before they fire their triggers. Parameter names are
 * hashed once in InitHashes and the hashes are reused on every call.
 */
using UnityEngine;

namespace Brarorix.Concept.Round.Boss {
    public class SimpleBossAnimatorController : IBossAnimatorController
    {
        private const string ActionAnimationClipName = "Action";
        private const string HitAnimationClipName = "Hit";
        
        private readonly Animator mainAnimator;
        private readonly AnimatorOverrideController animatorOverrideController;

        int animationStateHash;
        int moveSpeedHash;
        int actionSpeedHash;
        int celebrateTypeHash;
        int dieTypeHash;
        int hitHash;
        int proceedActionHash;

        private AnimationClip lastActionAnimationClip;
        private AnimationClip lastHitAnimationClip;

        public SimpleBossAnimatorController(Animator animator)
        {
            mainAnimator = animator;
            // Wraps the existing controller and installs the wrapper on this Animator, so later
            // overrides change only this Animator's clips.
            animatorOverrideController = new AnimatorOverrideController(mainAnimator.runtimeAnimatorController);
            mainAnimator.runtimeAnimatorController = animatorOverrideController;
            mainAnimator.runtimeAnimatorController.name = "OverridedAnimator";

            InitHashes();
        }

        public void StartAction(AnimationClip clip)
        {
            // The slot is reassigned only when the clip differs from the last one; a null clip
            // keeps the previous clip and still starts the action.
            if (clip != null && !clip.Equals(lastActionAnimationClip))
            {
                animatorOverrideController[ActionAnimationClipName] = clip;
                lastActionAnimationClip = clip;
            }

            StartAction();
        }

        public void SetAnimatorState(BossAnimationState state)
        {
            mainAnimator.SetInteger(animationStateHash, (int)state);
        }

        public void SetActionSpeed(float speed)
        {
            mainAnimator.SetFloat(actionSpeedHash, speed);
        }

        public void StartAction()
        {
            SetAnimatorState(BossAnimationState.Action);    
            mainAnimator.SetTrigger(proceedActionHash);
        }

        public void UpdateMoveVector(Vector2 moveVector)
        {
            // Only the x component is passed on, as the move speed.
            mainAnimator.SetFloat(moveSpeedHash, moveVector.x);
        }

        public void AnimateHit()
        {
            mainAnimator.SetTrigger(hitHash);
        }

        public void AnimateHit(AnimationClip clip)
        {
            // Same caching as StartAction: a null or repeated clip leaves the Hit slot as it is,
            // and the trigger still fires.
            if (clip != null && !clip.Equals(lastHitAnimationClip))
            {
                animatorOverrideController[HitAnimationClipName] = clip;
                lastHitAnimationClip = clip;
            }

            AnimateHit();
        }

        public void AnimatorControllerUpdate()
        {
        }

        protected void InitHashes()
        {
            animationStateHash = Animator.StringToHash("AnimationState");
            moveSpeedHash = Animator.StringToHash("MoveSpeed");
            actionSpeedHash = Animator.StringToHash("ActionSpeed");
            // The hit trigger shares its name with the Hit clip slot.
            hitHash = Animator.StringToHash(HitAnimationClipName);
            proceedActionHash = Animator.StringToHash("ProseedAction");
        }
    }
}
