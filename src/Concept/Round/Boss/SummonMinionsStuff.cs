/*
 * Holds a boss's summon settings and spawns waves of minions around it. Init must run first to
 * supply the boss transform, radius and swarm manager. SummonAvailable and StartSpawnWave share
 * one cooldown, so a summon is refused until one summon clip length has passed since the last one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Brarorix.Concept.Round.Boss {
    [Serializable]
    public class SummonMinionsStuff
    {
        /// <summary>
        /// Id эффекта призыва монстра
        /// </summary>
        [SerializeField, SelectiveString("VisualEffect")] 
        private string SpawnMinionVisulaEffect;
        
        [SerializeField] 
        private AnimationClip summonAnimationClip;

        [SerializeField] 
        private List<MinionWave> waveList;
        
        private Swarm.ISwarmManager swarmManager;
        private Transform bossTransform;
        private float bossRadius;
        private float lastSummonTime;
        private float summonAnimationLength;
            
        /// <summary>
        /// Инициализация
        /// </summary>
        /// <param name="bossTransform">Трансформ босса</param>
        /// <param name="bossRadius">Радиус босса</param>
        /// <param name="swarmManager">Менеджер роя</param>
        public void Init(Transform bossTransform, float bossRadius, Swarm.ISwarmManager swarmManager)
        {
            this.bossTransform = bossTransform;
            this.swarmManager = swarmManager;
            this.bossRadius = bossRadius;
        }
        
        /// <summary>
        /// Призвать волну миньонов
        /// </summary>
        /// <returns>Клип анимации призыва</returns>
        public AnimationClip StartSpawnWave(int waveNumber)
        {
            var currentTime = Time.time;
            // lastSummonTime starts at 0, so with a 2 s clip the first summon can happen only
            // after 2 s of game time. During the cooldown no wave spawns and null is returned.
            if(currentTime < summonAnimationClip.length + lastSummonTime)
                return null;

            lastSummonTime = currentTime;

            // Wave numbers past the end reuse the last wave: with three waves, number 5 picks
            // index 2, and negative numbers pick index 0.
            var wave = waveList[Mathf.Clamp(waveNumber, 0, waveList.Count - 1)];

            // Spawn points lie on a circle of bossRadius. They start straight ahead and turn 45°
            // about the vertical axis for each entry, so a ninth entry returns to the first point.
            var direction = bossTransform.forward * bossRadius;
            var rotator = Quaternion.Euler(0, 45, 0);
            for(var i = 0; i < wave.MinionsToSpawn.Count; ++i)
            {
                swarmManager.SpawnEnemy(wave.MinionsToSpawn[i].MobType, 
                    bossTransform.position + direction, bossTransform.rotation, 
                    wave.MinionsToSpawn[i].Count, SpawnMinionVisulaEffect, 0);

                direction = rotator * direction;
            }           
            

            return summonAnimationClip;
        }

        /// <summary>
        /// Доступен-ли призыв
        /// </summary>
        /// <returns>Флаг, доступен-ли призыв</returns>
        public bool SummonAvailable()
        {
            // Requires time strictly past the end of the cooldown, so when this is true
            // StartSpawnWave will not refuse.
            return Time.time > summonAnimationClip.length + lastSummonTime;
        }
    }

    [Serializable]
    public class MinionWave
    {
        /// <summary>
        /// Each entry spawns Count mobs of MobType at its own point around the boss.
        /// </summary>
        public List<MinionSpawnInfo> MinionsToSpawn = new List<MinionSpawnInfo>();
    }

    [Serializable]
    public class MinionSpawnInfo
    {
        [SelectiveString("MobNames")]
        public string MobType;
        public int Count;
    }
}
