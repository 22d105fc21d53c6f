/*
 * Runs a pencil boss that cycles through a configured pattern of melee and summon actions. Init
 * takes the model from the pool and builds the animator and movement helpers that every later step
 * uses. Update then runs the per-frame order: choose an action, land a pending melee hit, move
 * along the route, then finish dying. A new action is chosen only while the boss stands idle in
 * its default state, once every actionChangeTime seconds; it takes the next pattern entry and puts
 * it back at the end. Counted commands from StartActionByID stop actions once their hits and
 * summons are used up, then report back through the finish callback.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Brarorix.Concept.Round.Boss {
    /// <summary>
    /// Босс-карандаш
    /// </summary>
    public class PencilBoss : BaseBoss
    {
        [SerializeField] 
        private float dieDelay = 3;

        [SerializeField] 
        private float actionChangeTime = 5;

        [SerializeField] 
        private MeleeAttakStuff meleeAttakStuff;

        [SerializeField] 
        private SummonMinionsStuff summonStuff;

        [SerializeField] 
        private HitStuff hitStuff;

        [SerializeField] 
        private MovementAssistant.MovementAssistantSettings movementAssistantSettings;

        /// <summary>
        /// Damage that must build up over several hits before a stun animation plays; see BossHit.
        /// </summary>
        [SerializeField] 
        private float stunDamageThreashold;
        
        /// <summary>
        /// Order of actions, copied into actionQueue by Init and cycled without end: a pattern of
        /// AOE, SummonMinions makes the boss alternate AOE, SummonMinions, AOE, and so on.
        /// </summary>
        [SerializeField] 
        List<PencilBossActionTypes> pattern;

        private readonly Queue<PencilBossActionTypes> 
            actionQueue = new Queue<PencilBossActionTypes>();

        private readonly Common.VisualEffects.SimpleDirectedVFXParameters 
            effectParams = new Common.VisualEffects.SimpleDirectedVFXParameters();

        private Common.Pool.IPoolManager poolManager;
        private Player.IPlayerManager playerManager;
        private Common.VisualEffects.IVFXManager visualEffectsManager;
        private Global.Sound.ISoundManager soundManager;

        private Transform currentBossTransform;
        private BossMovementAssistant bossMovementAssistant;

        private SimpleBossAnimatorController animatorController;
        private PencilBossActionTypes currentActionState = PencilBossActionTypes.None;
        private bool isProceedCountedAction;
        /// <summary>
        /// -1 means no limit, because ActionAvailable stops only at exactly 0 and
        /// SubtractActionCount never lowers a negative value.
        /// </summary>
        private int actionCount = -1;

        /// <summary>
        /// Starts at 1, so the first action from the pattern comes about a second after the boss
        /// first stands idle with actions allowed.
        /// </summary>
        private float actionChangeTimer = 1;
        /// <summary>
        /// Holds float.MaxValue until death starts, so the elapsed time in ProceedDie stays
        /// negative and never reaches dieDelay.
        /// </summary>
        private float startBossDieTime;

        private PencilBossState pencilBossState;

        /// <summary>
        /// Index of the next summon wave, raised after each summon; SummonMinionsStuff clamps it to
        /// the last wave.
        /// </summary>
        private int curWave;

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
        /// Ids not in PencilBossActionTypes are ignored. The stored state is only what
        /// GetActionEnum reports, and ProceedAction overwrites it from the pattern. A count of 3
        /// allows three landed hits or summons, then actions stop and OnFinishCountedActions is
        /// raised; a count of 0 stops actions at once without the callback.
        /// </summary>
        public override void StartActionByID(int id, int count = -1)
        {
            if (!System.Enum.IsDefined(typeof(PencilBossActionTypes), id))
                return;

            currentActionState = (PencilBossActionTypes)id;
            actionCount = count;

            isProceedCountedAction = actionCount > 0;
        }

        public override void Init(Injectro.Core.InjectroContext context, IBossFinishAction finishAction, 
            Vector3 position, Quaternion rotation)
        {
            base.Init(context, finishAction, position, rotation);

            poolManager = context.GetBean<Common.Pool.IPoolManager>();
            soundManager = context.GetBean<Global.Sound.ISoundManager>();
            playerManager = context.GetBean<Player.IPlayerManager>();
            visualEffectsManager = context.GetBean<Common.VisualEffects.IVFXManager>();

            // Any model left from an earlier Init goes back to the pool first, so re-initialising
            // does not keep two instances out.
            ReturnToPoolBossModel();
            currentBossTransform = poolManager.GetFromPool(BossPrefab, position, rotation).transform;
            
            var animator = currentBossTransform.GetComponent<Animator>();
            // The animator controller swaps clips on this Animator, so the boss cannot run without
            // one.
            if(animator == null)
                throw new System.Exception("Boss object doesn't have animator");

            animatorController = new SimpleBossAnimatorController(animator); 
            bossMovementAssistant = new BossMovementAssistant(animatorController,
                context, currentBossTransform, movementAssistantSettings);

            startBossDieTime = float.MaxValue;

            pencilBossState = PencilBossState.Default;

            for(var i = 0; i < pattern.Count; ++i)
                actionQueue.Enqueue(pattern[i]);

            // Must come after the pool fetch, because the summon helper keeps this transform to
            // place minions.
            summonStuff.Init(currentBossTransform, bossObstacleRadius,context.GetBean<Swarm.ISwarmManager>());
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

        /// <summary>
        /// Example with stunDamageThreashold 50 and hits of 20: the third hit brings the total to
        /// 60. If hitStuff allows it and the boss is not slowing down, a hit animation plays and
        /// the total restarts at 0. While the animation is refused, damage keeps adding up.
        /// </summary>
        public override void BossHit(Swarm.Hittable hittable, float damage, Vector3 hitPoint)
        {
            base.BossHit(hittable, damage, hitPoint);
            soundManager.Play("Hit/BulletHit", hitPoint);

            accumulatedDamage += damage;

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
            // Stops a second call from restarting the death timer and animation.
            if (IsDead || pencilBossState == PencilBossState.Death)
                return;

            startBossDieTime = Time.time;

            pencilBossState = PencilBossState.Death;
            animatorController.SetAnimatorState(BossAnimationState.Die);
        }

        public override void Celebrate()
        {
            // Leaving the Default state halts both route movement and action selection, because
            // both require it.
            pencilBossState = PencilBossState.Celebrate;
            animatorController.SetAnimatorState(BossAnimationState.Celebrate);
        }

        private void ReturnToPoolBossModel()
        {
            // The null check lets Deinit and EndBossDie both call this without returning the same
            // model twice.
            if(currentBossTransform == null)
                return;

            poolManager.ReturnToPool(currentBossTransform);
            currentBossTransform = null;
        }

        /// <summary>
        /// ProceedAttackHit runs every frame outside the action gating, so a swing that has started
        /// still lands its damage after the boss starts moving or leaves the default state.
        /// ProceedDie runs last.
        /// </summary>
        private void Update()
        {
            ProceedAction();
            ProceedAttackHit();
            MovementAssistantUpdate();

            ProceedDie();
        }

        void ProceedAction()
        {
            if(!ActionAvailable())
                return;

            // With actionChangeTime 5 at 60 fps, about 300 allowed frames pass between picks. The
            // timer only runs while actions are allowed, so time spent moving or celebrating does
            // not count.
            if(actionChangeTimer > 0)
            {
                actionChangeTimer -= Time.deltaTime;
                return;
            }

            actionChangeTimer = actionChangeTime;

            // Dequeue followed by enqueue rotates the queue, so the pattern starts over after its
            // last entry.
            currentActionState = actionQueue.Dequeue();
            actionQueue.Enqueue(currentActionState);

            switch (currentActionState)
            {
                case PencilBossActionTypes.AOE:      ProceedMeleeAttack();  break;
                case PencilBossActionTypes.SummonMinions:     ProceedSummoning();  break;
            }
        }

        /// <summary>
        /// There is no retry: if the target is out of range or the cooldown has not passed, this
        /// pick is spent and the next one comes after another actionChangeTime.
        /// </summary>
        void ProceedMeleeAttack()
        {
            if(bossMovementAssistant.GetMoveState() != MovementAssistant.MoveState.Idle)
                return;

            var bossPosition = GetBossTransform().position;
            if(!meleeAttakStuff.MeleeAttackAvailable(Time.time, Vector3.Distance(bossPosition, TargetPosition)))
                return;

            animatorController.StartAction(meleeAttakStuff.StartAttackHit());
        }

        void ProceedAttackHit()
        {
            // Goes on only while a swing is pending and the hit time set by StartAttackHit has
            // been reached.
            if (meleeAttakStuff.AttackHitConfirmed || meleeAttakStuff.HitConfirmeTime > Time.time)
                return;

            var bossPosition = GetBossTransform().position;
            playerManager.HitPlayer(meleeAttakStuff.GetDamage(), bossPosition);

            effectParams.Set(meleeAttakStuff.HitVisualEffect);
            // The effect is placed at EffectLocalOffset in the boss's own space and points along
            // its facing.
            effectParams.Position = GetBossTransform().TransformPoint(meleeAttakStuff.EffectLocalOffset);
            effectParams.Direction = GetBossTransform().forward;
            
            visualEffectsManager.PlayEffect(effectParams);

            soundManager.Play(meleeAttakStuff.HitSoundEffect, bossPosition);

            meleeAttakStuff.AttackHitConfirmed = true;
            // Damage, effect and sound happen once per swing, because AttackHitConfirmed is set
            // back to true just before.
            SubtractActionCount();
        }

        /// <summary>
        /// As with melee, a summon refused by its cooldown still uses up this pick, and curWave
        /// advances only after a summon that succeeds.
        /// </summary>
        void ProceedSummoning()
        {
            if (!summonStuff.SummonAvailable())
                return;

            animatorController.StartAction(summonStuff.StartSpawnWave(curWave));

            curWave++;

            SubtractActionCount();
        }
        
        void ProceedDie()
        {
            if(IsDead)
                return;

            // startBossDieTime is float.MaxValue before death, so this fires only dieDelay seconds
            // after StartBossDie.
            if (Time.time - startBossDieTime >= dieDelay)
                EndBossDie();
        }

        void MovementAssistantUpdate()
        {
            if (bossMovementAssistant == null || pencilBossState != PencilBossState.Default)
                return;
            
            bossMovementAssistant.MovementOnRouteUpdate();                    
        }

        bool ActionAvailable()
        {
            // Requiring idle movement means the boss never picks an action while walking its
            // route.
            return actionCount != 0 && !IsDead && pencilBossState == PencilBossState.Default && 
                   bossMovementAssistant.GetMoveState() == MovementAssistant.MoveState.Idle;
        }

        /// <summary>
        /// Called once per landed hit or summon. Example: a count of 2 drops to 1 and then to 0,
        /// and the second call raises OnFinishCountedActions.
        /// </summary>
        void SubtractActionCount()
        {
            if(actionCount > 0)
                actionCount--;

            // isProceedCountedAction makes sure the finish callback fires once per counted
            // command.
            if (actionCount == 0 && isProceedCountedAction)
            {
                BossFinishAction.OnFinishCountedActions();
                isProceedCountedAction = false;
            }
        }

        private enum PencilBossState
        {
            Default,
            Death,
            Celebrate
        }
    }
}
