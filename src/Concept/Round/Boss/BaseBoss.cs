/*
 * Base class for bosses: it holds health, the dead flag and the finish callback, and leaves
 * movement, actions and facing to subclasses. Init must run before any hit, because it refills
 * health and fetches the pickup manager that the death drop uses. A hit that takes health to zero
 * or below starts dying; EndBossDie then sets health to zero, reports the death and marks the boss
 * dead.
 */
namespace Brarorix.Concept.Round.Boss
{
    using System;
    using Swarm;
    using PickUp;
    using UnityEngine;
    using Injectro.Core;

    public abstract class BaseBoss : MonoBehaviour
    {
        [SerializeField]
        protected float bossObstacleRadius = 2f;
        [SerializeField]
        protected GameObject BossPrefab;
        [SerializeField]
        private string bossName;
        [SerializeField]
        private PickUpStuff pickUpStuff;

        [SerializeField]
        private float maxHP = 100f;
        private float currentHP;

        protected IBossFinishAction BossFinishAction;
        protected IPickUpManager PickUpManager;
        private bool isDead;

        protected Vector3 TargetPosition { get; private set; }

        public bool IsDead { get { return isDead; } }
        public float BossHP { get { return currentHP; } }
        public float BossMaxHp { get { return maxHP; } }
        public float BossObstacleRadius { get { return bossObstacleRadius; } }
        public string BossName { get { return bossName; } }

        public virtual void Init(InjectroContext context, IBossFinishAction finishAction, Vector3 position, Quaternion rotation)
        {
            // Each Init resets the dead flag and health, so a reused instance starts fresh; the
            // base class ignores position and rotation.
            isDead = false;
            currentHP = maxHP;
            BossFinishAction = finishAction;
            PickUpManager = context.GetBean<IPickUpManager>();
        }

        public virtual void Deinit()
        {
            BossFinishAction = null;
        }

        public abstract Enum GetActionEnum();

        public abstract void MoveOnRoute(Transform[] route);

        public abstract void StartActionByID(int id, int count = -1);

        public abstract void SetLookAtDirection(Vector3 direction);

        public virtual void SetTargetPosition(Vector3 position)
        {
            TargetPosition = position;
        }

        public virtual void BossHit(Hittable hittable, float damage, Vector3 hitPoint)
        {
            currentHP -= damage;
            // With 100 max HP, hits of 60 and 50 leave -10 and start dying; any further hit while
            // health is at or below zero calls it again.
            if (currentHP <= 0f)
            {
                StartBossDie();
            }
        }

        public abstract Transform GetBossTransform();

        public virtual void Celebrate() { }

        protected virtual void StartBossDie()
        {
            if (IsDead)
                return;
            // The drop appears one unit above the boss's position.
            PickUpManager.DropPickUp(pickUpStuff.GetDropStuff(), GetBossTransform().position + Vector3.up);
        }

        protected virtual void EndBossDie()
        {
            currentHP = 0f;
            if (BossFinishAction != null)
                BossFinishAction.OnBossDie();
            isDead = true;
        }
    }
}
