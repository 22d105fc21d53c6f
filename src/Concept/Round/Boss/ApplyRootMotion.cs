/*
 * Moves the object by the animator's root-motion position change on each animation step and leaves
 * rotation untouched; with no Animator attached, nothing moves.
 */
namespace Brarorix.Concept.Round.Boss
{
    using UnityEngine;

    public class ApplyRootMotion : MonoBehaviour
    {
        private Animator animator;

        private void Awake()
        {
            animator = GetComponent<Animator>();
        }

        // adds root motion to transform on animation
        private void OnAnimatorMove()
        {
            if (!animator)
            {
                return;
            }

            transform.position += animator.deltaPosition;
        }
    }
}
