/*
 * Picks a random hit animation for the kind of object that hit the boss and blocks further hits
 * until that clip ends. The per-type lookup is built on first use and then reused.
 */
namespace Brarorix.Concept.Round.Boss
{
    using System.Collections.Generic;
    using Swarm;
    using UnityEngine;

    [System.Serializable]
    public class HitStuff
    {
        public AnimationStuff[] HitAnimations;
        private Dictionary<HittableType, List<AnimationStuff>> hitAnimationsByHittableType;
        private bool isInit;
        private float nextHitTime;

        public bool HitAvailable()
        {
            // Returns true before the first hit, because nextHitTime starts at zero.
            return nextHitTime <= Time.time;
        }

        public AnimationClip GetRandomAnimation(HittableType hittableType)
        {
            Init();
            List<AnimationStuff> suitableAnimations = null;
            if (hitAnimationsByHittableType.ContainsKey(hittableType))
            {
                suitableAnimations = hitAnimationsByHittableType[hittableType];
            }
            else
            {
                // Unknown types fall back to whichever group the dictionary yields first.
                var enumerator = hitAnimationsByHittableType.Values.GetEnumerator();
                if (enumerator.MoveNext())
                    suitableAnimations = enumerator.Current;
            }
            if (suitableAnimations == null || suitableAnimations.Count <= 0)
            {
                // With no clip, hits stay available at once.
                nextHitTime = Time.time;
                return null;
            }
            // Random.Range with int bounds excludes the maximum, so any index from 0 to Count-1
            // can be chosen.
            var currentAnimation = suitableAnimations[Random.Range(0, suitableAnimations.Count)].AnimationClip;
            // A 0.8 s clip started at time 3 blocks hits until 3.8.
            nextHitTime = Time.time + currentAnimation.length;
            return currentAnimation;
        }

        private void Init()
        {
            // The lookup is built once; later changes to HitAnimations are not picked up.
            if (isInit)
                return;
            hitAnimationsByHittableType = new Dictionary<HittableType, List<AnimationStuff>>();
            foreach (var animation in HitAnimations)
            {
                if (!hitAnimationsByHittableType.ContainsKey(animation.HittableType))
                    hitAnimationsByHittableType.Add(animation.HittableType, new List<AnimationStuff>());
                hitAnimationsByHittableType[animation.HittableType].Add(animation);
            }
            isInit = true;
        }

        [System.Serializable]
        public class AnimationStuff
        {
            public string Name;
            public AnimationClip AnimationClip;
            public HittableType HittableType;
        }
    }
}
