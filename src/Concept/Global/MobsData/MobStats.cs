using System;
using System.Collections.Generic;
using Brarorix.Concept.Round.PickUp;
using UnityEngine;

namespace Brarorix.Concept.Global.MobsData
{
    /// <summary>
    /// One mob of the database, found by its Name.
    /// </summary>
    [Serializable]
    public class MobStats
    {
        [SelectiveString("MobNames")]
        public string Name;
        public GameObject ModelPrefab;
        public MobBehaviourType BehaviourType;

        public float MaxHealth;
        public float AttackDamage;
        public float AttackSpeed;
        public float MovementAnimationSpeed;
        /// <summary>
        /// The room the mob takes among the others when they walk around each other.
        /// </summary>
        public float Radius;

        /// <summary>
        /// Models that may play a special death instead of the mob's own model.
        /// </summary>
        public List<GameObject> DieModelPrefabList;
        public PickUpStuff PickUpStuff;

        [SelectiveString("SoundTypes")]
        public string VocalizeSound;
        [SelectiveString("VisualEffect")]
        public string damagedEffectType;
        [SelectiveString("VisualEffect")]
        public string deathEffectType;
        [SelectiveString("VisualEffect")]
        public string deathByHeadshotEffectType;
    }
}
