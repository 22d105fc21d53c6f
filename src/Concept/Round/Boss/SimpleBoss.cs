/*
 * Runs a boss that keeps performing whatever single action StartActionByID last gave it, with no
 * pattern. Init takes the model from the pool and builds the animator and movement helpers. Update
 * then tries the current action, advances route movement and finishes dying, in that order. A
 * melee swing starts when the boss is idle, the target is in range and the cooldown has passed.
 * Its damage lands on a later frame, once the clip reaches its hit time. Counted commands stop
 * actions when they are used up and report through the finish callback.
 */
using UnityEngine;

namespace Brarorix.Concept.Round.Boss {
    /// <summary>
    /// Класс простого босса без планирования действий
    /// </summary>
    public class SimpleBoss : BaseBoss
    {
        [SerializeField] 
        private float dieDelay = 3;

        [SerializeField] 
        private MeleeAttakStuff meleeAttakStuff;

        [SerializeField] 
        private HitStuff hitStuff;

        [SerializeField] 
        private MovementAssistant.MovementAssistantSettings movementAssistantSettings;

        /// <summary>
        /// Played for SummonMinions; this boss only animates a summon and does not spawn anything
        /// here.
        /// </summary>
        [SerializeField]
        private AnimationClip summoningAnimationClip;

        [SerializeField] 
        private float stunDamageThreashold;

        private readonly Common.VisualEffects.SimpleDirectedVFXParameters effectParams = new Common.VisualEffects.SimpleDirectedVFXParameters();

        private Common.Pool.IPoolManager poolManager;
        private Player.IPlayerManager playerManager;
        private Global.Sound.ISoundManager soundManager;
        private Common.VisualEffects.IVFXManager visualEffectsManager;
        
        private Transform currentBossTransform;
        private BossMovementAssistant bossMovementAssistant;

        private SimpleBossAnimatorController animatorController;
        private SimpleBossActionTypes currentActionState = SimpleBossActionTypes.None;
        private bool isProceedCountedAction;
        /// <summary>
        /// -1 means no limit; only exactly 0 blocks actions.
        /// </summary>
        private int actionCount = -1;

        /// <summary>
        /// Holds float.MaxValue until StartBossDie, which keeps ProceedDie from ending the boss
        /// early.
        /// </summary>
        private float startBossDieTime;

        private SimpleBossState simpleBossState;

        private float accumulatedDamage;

        public override System.Enum GetActionEnum()
        {
            return currentActionState;
        }
        
        public override void MoveOnRoute(Transform[] route)
        {
            if(bossMovementAssistant == null)
                return;

            bossMovementAssistant.SetRoute(route);
        }

        /// <summary>
        /// Ids outside SimpleBossActionTypes are ignored. The stored state is what ProceedAction
        /// performs every frame from then on. A positive count makes the command counted, so after
        /// that many hits or summons OnFinishCountedActions is raised once; a count of 0 stops
        /// actions at once.
        /// </summary>
        public override void StartActionByID(int id, int count = -1)
        {
            if (!System.Enum.IsDefined(typeof(SimpleBossActionTypes), id))
                return;

            currentActionState = (SimpleBossActionTypes)id;
            actionCount = count;

            isProceedCountedAction = actionCount > 0;
        }

        public override void Init(Injectro.Core.InjectroContext context, IBossFinishAction finishAction, 
            Vector3 position, Quaternion rotation)
        {
            base.Init(context, finishAction, position, rotation);

            poolManager = context.GetBean<Common.Pool.IPoolManager>();
            playerManager = context.GetBean<Player.IPlayerManager>();
            soundManager = context.GetBean<Global.Sound.ISoundManager>();
            visualEffectsManager = context.GetBean<Common.VisualEffects.IVFXManager>();

            // Returning any earlier model first means re-initialising does not keep two instances
            // out of the pool.
            ReturnToPoolBossModel();
            currentBossTransform = poolManager.GetFromPool(BossPrefab, position, rotation).transform;
            
            var animator = currentBossTransform.GetComponent<Animator>();
            if(animator == null)
                throw new System.Exception("Boss object doesn't have animator");

            animatorController = new SimpleBossAnimatorController(animator); 
            bossMovementAssistant = new BossMovementAssistant(animatorController,
                context, currentBossTransform, movementAssistantSettings);

            startBossDieTime = float.MaxValue;

            simpleBossState = SimpleBossState.Default;
        }

        public override void Deinit()
        {
            base.Deinit();
            ReturnToPoolBossModel();
        }

        public override void SetLookAtDirection(Vector3 direction)
        {
            if(bossMovementAssistant == null)
                return;

            bossMovementAssistant.SetLookAtDirection(direction);
        }

        public override Transform GetBossTransform()
        {
            return currentBossTransform;
        }

        public override void BossHit(Swarm.Hittable hittable, float damage, Vector3 hitPoint)
        {
            base.BossHit(hittable, damage, hitPoint);
            soundManager.Play("Hit/BulletHit", hitPoint);

            accumulatedDamage += damage;

            // Example with stunDamageThreashold 30 and hits of 10: the third hit reaches 30 and,
            // if hitStuff allows it and the boss is not slowing down, plays a hit animation and
            // resets the total to 0.
            if (hitStuff.HitAvailable() &&
                bossMovementAssistant.GetMoveState() != MovementAssistant.MoveState.SlowDown
                && accumulatedDamage >= stunDamageThreashold)
            {
                animatorController.AnimateHit(hitStuff.GetRandomAnimation(hittable.HittableType));
                accumulatedDamage = 0;
            }
        }

        protected override void EndBossDie()
        {
            base.EndBossDie();
            ReturnToPoolBossModel();
        }

        protected override void StartBossDie()
        {
            // Stops a repeated call from restarting the death timer and animation.
            if (IsDead || simpleBossState == SimpleBossState.Death)
                return;
            
            // Base death handling runs before the local timer and death animation start.
            base.StartBossDie();

            startBossDieTime = Time.time;

            simpleBossState = SimpleBossState.Death;
            animatorController.SetAnimatorState(BossAnimationState.Die);
        }

        public override void Celebrate()
        {
            simpleBossState = SimpleBossState.Celebrate;
            animatorController.SetAnimatorState(BossAnimationState.Celebrate);
        }

        private void ReturnToPoolBossModel()
        {
            if(currentBossTransform == null)
                return;

            poolManager.ReturnToPool(currentBossTransform);
            currentBossTransform = null;
        }

        private void Update()
        {
            ProceedAction();
            MovementAssistantUpdate();

            ProceedDie();
        }

        private void ProceedAction()
        {
            if(!ActionAvailable())
                return;
            
            // Runs every frame while actions are allowed; each branch checks for idle movement
            // itself, so a boss that is moving just keeps walking.
            switch (currentActionState)
            {
                case SimpleBossActionTypes.MeleeAttak:      ProceedMeleeAttack();  break;
                case SimpleBossActionTypes.SummonMinions:     ProceedSummoning();  break;
            }
        }

        void ProceedDie()
        {
            if(IsDead)
                return;

            if (Time.time - startBossDieTime >= dieDelay)
                EndBossDie();
        }

        /// <summary>
        /// A pending hit lands only while the action is still MeleeAttak and the boss is idle,
        /// because this is the only caller of AttackHit.
        /// </summary>
        private void ProceedMeleeAttack()
        {
            if(bossMovementAssistant.GetMoveState() != MovementAssistant.MoveState.Idle)
                return;

            // A pending hit is applied before the availability check, because MeleeAttackAvailable
            // refuses while a hit is still pending.
            if(!meleeAttakStuff.AttackHitConfirmed && meleeAttakStuff.HitConfirmeTime <= Time.time)
                AttackHit();

            var bossPosition = GetBossTransform().position;
            // On success the cooldown is rolled again from MeleeAttakDelayRange, and
            // AttackHitConfirmed stays false until AttackHit runs.
            if(!meleeAttakStuff.MeleeAttackAvailable(Time.time, Vector3.Distance(bossPosition, TargetPosition)))
                return;

            animatorController.StartAction(meleeAttakStuff.StartAttackHit());
        }

        private void ProceedSummoning()
        {
            if(bossMovementAssistant.GetMoveState() != MovementAssistant.MoveState.Idle)
                return;
            
            // Each call that finds the boss idle starts the summon clip again and uses one count;
            // with a count of 2, two such calls finish the command.
            animatorController.StartAction(summoningAnimationClip);
            SubtractActionCount();
        }

        private void AttackHit()
        {
            var bossPosition = GetBossTransform().position;
            playerManager.HitPlayer(meleeAttakStuff.GetDamage(), bossPosition);

            effectParams.Set(meleeAttakStuff.HitVisualEffect);
            effectParams.Position = GetBossTransform().TransformPoint(meleeAttakStuff.EffectLocalOffset);
            effectParams.Direction = GetBossTransform().forward;
            
            visualEffectsManager.PlayEffect(effectParams);

            soundManager.Play(meleeAttakStuff.HitSoundEffect, bossPosition);

            // Setting this back to true lets MeleeAttackAvailable accept the next swing.
            meleeAttakStuff.AttackHitConfirmed = true;
            SubtractActionCount();
        }

        private void MovementAssistantUpdate()
        {
            // Death or celebration freezes route movement.
            if (bossMovementAssistant == null || simpleBossState != SimpleBossState.Default)
                return;
            
            bossMovementAssistant.MovementOnRouteUpdate();                    
        }

        private bool ActionAvailable()
        {
            // Unlike the pencil boss, movement is not checked here; the action methods check it.
            return actionCount != 0 && !IsDead && simpleBossState == SimpleBossState.Default;
        }

        /// <summary>
        /// Example: a count of 1 becomes 0 on the first hit, raises OnFinishCountedActions and
        /// clears isProceedCountedAction, so the callback fires only once. A negative count never
        /// reaches 0.
        /// </summary>
        private void SubtractActionCount()
        {
            if(actionCount > 0)
                actionCount--;

            if (actionCount == 0 && isProceedCountedAction)
            {
                BossFinishAction.OnFinishCountedActions();
                isProceedCountedAction = false;
            }
        }

        private enum SimpleBossState
        {
            Default,
            Death,
            Celebrate
        }
    }
}
