using System;
using UnityEngine;

namespace Brarorix.Concept.Round.Boss {
    /// <summary>
    /// Класс с параметрами атаки в ближнем бою
    /// </summary>
    [Serializable]
    public class MeleeAttakStuff
    {
        [Serializable]
        public class MeleeAttakAnimationStuff
        {
            public string Name;
            public AnimationClip MeleeAttakAnimationClip;

            public float MeleeAttakAnimationSpeed = 1.0f;

            [Range(0, 1)]
            public float NormalizedHitTime = 0.5f;
        }

        public MeleeAttakAnimationStuff[] MeleeAttakAnimationClips;
        public Vector3 EffectLocalOffset = Vector3.zero;

        [SelectiveString("SoundTypes")]
        public string HitSoundEffect;

        /// <summary>
        /// Id эффекта удара
        /// </summary>
        [SelectiveString("VisualEffect")]
        public string HitVisualEffect;
        public Vector2 MeleeAttakDelayRange = Vector2.up;

        /// <summary>
        /// Диапазон наносимого урона
        /// </summary>
        public Vector2 MeleeAttakDamageRange = Vector2.up;

        /// <summary>
        /// Дистанция, на которой становится возможным удар
        /// </summary>
        public float MeleeAttakDistance = 2.0f;
        [HideInInspector]
        public bool AttackHitConfirmed = true;
        [HideInInspector]
        public float HitConfirmeTime = float.MaxValue;

        private float lastMeleeAttackTime;
        private float lastMeleeAttackDelay;
        
        /// <summary>
        /// Начать выполнение анимации удара
        /// </summary>
        /// <returns>Клип анимации удара</returns>
        public AnimationClip StartAttackHit()
        {
            var meleeAttack = GetRandomAnimationClip();
            if(meleeAttack == null || meleeAttack.MeleeAttakAnimationClip == null)
            {
                // With no clip there is no pending hit; marking it confirmed keeps the attack from
                // blocking every later attempt.
                AttackHitConfirmed = true;
                return null;
            }

            // Playback time of the clip: length divided by the configured speed, e.g. a 3 s
            // clip at speed 1.5 gives 2 s.
            var length = meleeAttack.MeleeAttakAnimationClip.length / meleeAttack.MeleeAttakAnimationSpeed;
            // The hit lands partway through the swing: 2 s at NormalizedHitTime 0.5 lands 1 s
            // after the start.
            HitConfirmeTime = Time.time + length * meleeAttack.NormalizedHitTime;
            // The cooldown is never shorter than the swing itself, so a new attack cannot begin
            // while this one is still playing.
            lastMeleeAttackDelay = Mathf.Max(length, lastMeleeAttackDelay);
            return meleeAttack.MeleeAttakAnimationClip;
        }

        /// <summary>
        /// Доступен ли удар
        /// </summary>
        /// <param name="time">Текущее время</param>
        /// <param name="distance">Дистанция до цели</param>
        /// <returns>Доступен ли удар</returns>
        public bool MeleeAttackAvailable(float time, float distance)
        {
            // An attack is refused while on cooldown, out of reach, or while the previous hit has
            // not yet landed.
            if ((time - lastMeleeAttackTime < lastMeleeAttackDelay) || 
                (distance > MeleeAttakDistance) || !AttackHitConfirmed)
            {
                return false;
            }

            // This uses Time.time rather than the time parameter, so the cooldown is measured from
            // the real frame time.
            lastMeleeAttackTime = Time.time;
            lastMeleeAttackDelay = UnityEngine.Random.Range(MeleeAttakDelayRange.x, MeleeAttakDelayRange.y);
            // The hit stays pending until the owner applies it and sets this flag back to true.
            AttackHitConfirmed = false;
            return true;
        }

        /// <summary>
        /// Получить урон, который будет наносит атака
        /// </summary>
        /// <returns>Наносимый урон</returns>
        public float GetDamage()
        {
            return UnityEngine.Random.Range(MeleeAttakDamageRange.x, MeleeAttakDamageRange.y);
        }

        public MeleeAttakAnimationStuff GetRandomAnimationClip()
        {
            if(MeleeAttakAnimationClips == null || MeleeAttakAnimationClips.Length == 0)
                return null;

            // The int overload of Random.Range excludes its maximum, so every index stays inside
            // the array.
            return MeleeAttakAnimationClips[UnityEngine.Random.Range(0, MeleeAttakAnimationClips.Length)];
        }
    }
}
