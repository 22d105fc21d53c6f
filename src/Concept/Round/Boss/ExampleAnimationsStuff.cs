/*
 * Looks up a clip by action type and remembers when it will end, so callers can wait for it.
 */
namespace Brarorix.Concept.Round.Boss
{
    using System.Collections.Generic;
    using UnityEngine;

    [System.Serializable]
    public class ExampleAnimationsStuff
    {
        [SerializeField]
        public List<AnimationStuff> Animations;

        private float lastAnimationFinishTime;

        public bool LastAnimationFinished()
        {
            // The comparison is strict: a clip of 1.5 started at time 12 counts as finished only
            // after 13.5.
            return Time.time > lastAnimationFinishTime;
        }

        public AnimationClip PlayAnimation(PencilBossActionTypes type)
        {
            // The first entry with the matching type wins.
            for (int i = 0; i < Animations.Count; i++)
            {
                if (Animations[i].ActionType == type)
                {
                    lastAnimationFinishTime = Time.time + Animations[i].AnimationClip.length;
                    return Animations[i].AnimationClip;
                }
            }
            // With no match, the finish time stays as it was.
            return null;
        }

        [System.Serializable]
        public class AnimationStuff
        {
            public string Name;
            public PencilBossActionTypes ActionType;
            public AnimationClip AnimationClip;
        }
    }
}
