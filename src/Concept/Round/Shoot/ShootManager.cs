/*
 * Handles player shooting: the Shoot input, and an auto-attack probe in Update, cast a scattered
 * camera ray to find an aim point, then a ray from the muzzle toward it decides what is actually
 * hit. Hits are priced by CalculateDamage and routed by the hittable's runtime type to the boss,
 * swarm or environment manager, while tracer, muzzle and hit effects and a sound are emitted. The
 * time of the last shot drives both the fire-rate cooldown and the scatter, which decays after
 * each shot and is mirrored on the crosshair. WeaponChanged must run before shooting, since the
 * weapon config it loads feeds every calculation.
 */
using System;
using System.Collections.Generic;
using Brarorix.Concept.Common;
using Brarorix.Concept.Common.VisualEffects;
using Brarorix.Concept.Global;
using Brarorix.Concept.Global.InfoStash;
using Brarorix.Concept.Global.KeysContainer;
using Brarorix.Concept.Global.Preference;
using Brarorix.Concept.Global.RemoteConfig;
using Brarorix.Concept.Global.Sound;
using Brarorix.Concept.Global.Weapons;
using Brarorix.Concept.Menu.Options;
using Brarorix.Concept.Round.Boss;
using Brarorix.Concept.Round.Camera;
using Brarorix.Concept.Round.Environment;
using Brarorix.Concept.Round.GameUI;
using Brarorix.Concept.Round.Input;
using Brarorix.Concept.Round.Inventory;
using Brarorix.Concept.Round.Player;
using Brarorix.Concept.Round.Swarm;
using Brarorix.Injectro.Core;
using UnityEngine;

namespace Brarorix.Concept.Round.Shoot
{
    [Singleton]
    [PostResolveDependency(typeof(IOptionsUIController))]
    public class ShootManager : MonoBehaviour, IShootManager, IPostResolved
    {
        public LayerMask ShootLayerMask;
        /// <summary>
        /// Applied to hits on HittableType.Head; body hits use 1.
        /// </summary>
        public float HeadshotDamageMultipler = 2f;

        [SelectiveString("VisualEffect")]
        [SerializeField] private string bodyHitEffectType;
        [SelectiveString("VisualEffect")]
        [SerializeField] private string dustHitEffectType;
        
        [Inject] private IInputManager inputManager;
        [Inject] private IPlayerManager playerManager;
        [Inject] private ISwarmManager swarmManager;
        [Inject] private ICameraManager cameraManager;
        [Inject] private IInventoryManager inventoryManager;
        [Inject] private ISoundManager soundManager;
        [Inject] private IVFXManager visualEffectsManager;
        [Inject] private IGameUIController gameUIController;
        [Inject] private IInfoStashManager infoStashManager;
        [Inject] private IBossManager bossManager;
        [Inject] private IEnvironmentManager environmentManager;
        [Inject] private IPreferenceManager preferenceManager;
        [Inject] private IRemoteConfigManager remoteConfigManager;
        [Inject] private IOptionsUIController optionsUiController;
        
        private WeaponConfig currentWeaponConfig;
        /// <summary>
        /// -1 means no shot yet with this weapon; TimeSinceLastShot then reads Time.time + 1, so
        /// the cooldown is normally over and scatter sits at rest.
        /// </summary>
        private float lastShootTime = -1f;
        private bool isAutoAttack;
        
        private float lastAutoAttackUpdateTime = 0f;
        /// <summary>
        /// -1 makes the first Update push the crosshair scatter, since the computed scatter is
        /// compared against this value for change.
        /// </summary>
        private float lastScatterValue = -1f;

        /// <summary>
        /// Keyed by exact runtime type, so a Hittable subclass missing here makes the lookup in
        /// Shoot throw KeyNotFoundException.
        /// </summary>
        private Dictionary<Type, IHitTransmitter> hitTransmitters; 
        private List<Type> ignoreForAutoAttackHittables;

        /// <summary>
        /// These parameter objects are reused across shots; Shoot and WeaponChanged overwrite their
        /// fields rather than allocating new ones.
        /// </summary>
        private ShotTracerVFXParameters tracerParameters = new ShotTracerVFXParameters();
        private ParentedVFXParameters muzzleFireVFXParameters = new ParentedVFXParameters();
        private SimpleDirectedVFXParameters hitParameters = new SimpleDirectedVFXParameters();
        /// <summary>
        /// Global factor applied last in CalculateDamage; 1 leaves damage unchanged.
        /// </summary>
        private float damageMultiplier = 1f;

        private const float MaxRayLength = 100f;
        private const int CrosshairScatterMultiplier = 10;
        
        /// <summary>
        /// Runs after the injected fields are filled; the hit routing table is built here, so no
        /// shot can be resolved before this call.
        /// </summary>
        public void PostResolved()
        {
            inputManager.SubscribeToInputEvent(InputType.Shoot, Shoot);
            InitHitTransmitters();
            InitAutoAttack();
        }

        public void WeaponChanged()
        {
            // Resetting to -1 lets a new weapon fire without waiting out the previous weapon's
            // cooldown.
            lastShootTime = -1f;
            currentWeaponConfig = inventoryManager.GetCurrentWeaponConfig();
            tracerParameters.Set(currentWeaponConfig.TracerType);
            muzzleFireVFXParameters.Set(currentWeaponConfig.MuzzleFireType, playerManager.GetMuzzleTransform());
        }

        public void SetDamageMultiplier(float newMultiplier)
        {
            damageMultiplier = newMultiplier;
        }

        public float GetDamageMultiplier()
        {
            return damageMultiplier;
        }

        public LayerMask GetShootLayerMask()
        {
            return ShootLayerMask;
        }

        private bool IsCooldown => TimeSinceLastShot < AttackDelay;

        private float TimeSinceLastShot
        {
            get
            {
                var delta = Time.time - lastShootTime;
                // Clamped so a Time.time earlier than lastShootTime reads as zero rather than
                // negative.
                return delta < 0 ? 0 : delta;
            }
        }

        /// <summary>
        /// FireRate is shots per second: a FireRate of 10 gives a 0.1 s delay.
        /// </summary>
        private float AttackDelay => 1f / currentWeaponConfig[WeaponStatType.FireRate];

        private void Shoot(float value = 1)
        {
            // Values below 1 are ignored; auto attack calls with the default of 1. All four guards
            // must pass or nothing happens.
            if(value < 1f || IsCooldown ||
               !inventoryManager.AvailableToShoot() || !playerManager.AvailableToShoot())
                return;

            var lastHitPosition = Vector3.zero;
            var muzzlePoint = playerManager.GetMuzzlePoint();
            
            // Each bullet casts its own scattered ray, so multi-bullet weapons spread; with zero
            // bullets only the sound, ammo and timing steps below run.
            for (var i = 0; i < currentWeaponConfig.BulletsCount; i++)
            {
                var shotResult = PerformShot();

                // Hittables get the body effect type; misses and colliders without a Hittable get
                // the dust effect type.
                if (shotResult.ShotHittable != null)
                {
                    var damage = CalculateDamage(currentWeaponConfig, shotResult.ShotHittable, shotResult.RayLength);
                    // Routed by exact type to the manager registered in InitHitTransmitters; the
                    // final false is passed through unchanged.
                    hitTransmitters[shotResult.ShotHittable.GetType()].
                        TransmitHit(shotResult.ShotHittable, damage, shotResult.HitPosition, false);
                    hitParameters.Set(bodyHitEffectType);
                }
                else
                {
                    hitParameters.Set(dustHitEffectType);
                }

                var tracerDirection = shotResult.HitPosition - muzzlePoint;
                
                // The hit effect is turned to face back toward the muzzle.
                hitParameters.Set(shotResult.HitPosition, -tracerDirection);
                
                tracerParameters.Set(muzzlePoint, tracerDirection.normalized, tracerDirection.magnitude);
                
                visualEffectsManager.EmitEffect(tracerParameters);
                visualEffectsManager.PlayEffect(muzzleFireVFXParameters);
                
                lastHitPosition = shotResult.HitPosition;
            }
            
            // Sound, ammo and cooldown are counted per trigger pull, not per bullet.
            soundManager.Play(currentWeaponConfig.ShootSound, muzzlePoint);     
            playerManager.PlayerShoot(lastHitPosition);
            inventoryManager.DecreaseAmmo();
            lastShootTime = Time.time;
            // Only the last bullet's hit effect is played, with the type and position its
            // iteration set.
            visualEffectsManager.PlayEffect(hitParameters);
        }

        public void SetAutoAttackState(bool isEnabled)
        {
            isAutoAttack = isEnabled;
        }

        private void Update()
        {
            // Nothing to compute until WeaponChanged has loaded a config.
            if (currentWeaponConfig == null)
                return;
            
            var newScatterValue = GetScatterValue(currentWeaponConfig, TimeSinceLastShot);
            if (lastScatterValue != newScatterValue)
            {
                lastScatterValue = newScatterValue;
                // Sent only on change; the UI receives ten times the scatter, so 0.05 becomes 0.5.
                gameUIController.SetCrosshairScatter(lastScatterValue * CrosshairScatterMultiplier);
            }
            
            AutoAttackUpdate();
        }

        private void AutoAttackUpdate()
        {
            // The probe runs at most once per AttackDelay, e.g. every 0.1 s at FireRate 10, so it
            // adds one raycast per shot interval.
            if (Time.time - lastAutoAttackUpdateTime < AttackDelay)
                return;
            
            // A probe shot: the same scattered rays as a real shot but no damage, effects or ammo;
            // it drives the crosshair hit state even with auto attack off.
            var shotResult = PerformShot();
            
            var hasHit = shotResult.ShotHittable != null;
            gameUIController.SetCrosshairState(hasHit);
            if (isAutoAttack)
            {
                // Shoot still applies its own cooldown and availability guards.
                if (hasHit && !IsIgnoredForAutoAttack(shotResult.ShotHittable))
                {
                    Shoot();
                }
            }
            
            lastAutoAttackUpdateTime = Time.time;
        }

        private ShotResult PerformShot()
        {
            // These defaults describe a miss at full length and stay if either raycast misses.
            var result = new ShotResult {HitPosition = Vector3.zero, RayLength = MaxRayLength, ShotHittable = null};
            var cameraRay = cameraManager.GetShootRay();
            var muzzlePoint = playerManager.GetProjectionMuzzlePoint();

            var scatterValue = GetScatterValue(currentWeaponConfig, TimeSinceLastShot);
            var scatterVector = GetScatterVector(scatterValue);

            // The scatter is added to the unit direction (the ray renormalizes it), so the ray
            // deviates by about scatterValue per unit of length.
            cameraRay.direction += scatterVector;
            result.HitPosition = cameraRay.origin + cameraRay.direction * MaxRayLength;
            VisualDebug.DrawRay(cameraRay.origin, cameraRay.direction * MaxRayLength, Color.red);

            if (Physics.Raycast(cameraRay, out var cameraRayHit, MaxRayLength, ShootLayerMask))
            {
                // The second ray, from the muzzle to the camera's hit point, decides what is
                // struck, so an obstacle between muzzle and aim point takes the hit. Scatter is
                // already in that point and is not added again.
                if (Physics.Raycast(muzzlePoint, (cameraRayHit.point-muzzlePoint).normalized * MaxRayLength, out var gunMuzzleRayHit, 
                    MaxRayLength, ShootLayerMask))
                {
                    // A collider with no Hittable yields null, which Shoot treats as a miss,
                    // though its hit point still places the tracer and dust effect.
                    var hittableObject = gunMuzzleRayHit.collider.GetComponent<Hittable>();
                    result.ShotHittable = hittableObject;
                    result.RayLength = gunMuzzleRayHit.distance;
                    result.HitPosition = gunMuzzleRayHit.point;
                    
                    var color = hittableObject != null ? Color.green : Color.red;
                    VisualDebug.DrawRay(muzzlePoint, ((cameraRayHit.point-muzzlePoint).normalized + scatterVector) * MaxRayLength, color);
                }
            }

            return result;
        }

        private float CalculateDamage(WeaponConfig weaponConfig, Hittable hittable, float shootRange)
        {
            // Damage is split across bullets: Damage 100 with 5 bullets gives 20 per bullet, or 40
            // on a head at multiplier 2.
            var weaponDamagePerBullet = weaponConfig[WeaponStatType.Damage] / weaponConfig.BulletsCount;
            var bodyPartDamageMultiplier = GetBodyPartDamageMultiplier(hittable.HittableType);
            var damageByRangeMultiplier = GetRangeDamageMultiplier(shootRange, 
                weaponConfig[WeaponStatType.Range], weaponConfig.RangeModifier);
            var damageByPowerMultiplier = GetPowerDamageMultiplier(infoStashManager.GetRoundPower(),
                weaponConfig[WeaponStatType.Power]);
            
            return weaponDamagePerBullet * bodyPartDamageMultiplier * damageByRangeMultiplier
                * damageByPowerMultiplier * damageMultiplier;
        }
        
        private float GetRangeDamageMultiplier(float currentRange, float weaponMaxRange, float rangeModifier)
        {
            // Full damage inside weapon range; beyond it the factor is rangeModifier to the power
            // of distance over range, e.g. modifier 0.5, range 10, distance 20 gives 0.25. At
            // exactly the range it is already the modifier itself.
            if (currentRange < weaponMaxRange)
                return 1f;

            return Mathf.Pow(rangeModifier, currentRange / weaponMaxRange);
        }

        private float GetPowerDamageMultiplier(float roundPower, float weaponPower)
        {
            // Zero round power means no scaling; otherwise weapon power 50 against round power 100
            // gives 0.5.
            if(roundPower == 0)
                return 1f;
            return weaponPower / roundPower;
        }

        private float GetBodyPartDamageMultiplier(HittableType hittableType)
        {
            switch (hittableType)
            {
                case HittableType.Body:
                    return 1;
                case HittableType.Head:
                    return HeadshotDamageMultipler;
                default:
                    // Any HittableType other than Body or Head throws.
                    throw new ArgumentOutOfRangeException(nameof(hittableType), hittableType, null);
            }
        }
        
        private Vector3 GetScatterVector(float scatterValue)
        {
            // Each axis is uniform in [-scatterValue, scatterValue], so the deviation fills a
            // square rather than a disc.
            var verticalScatter = UnityEngine.Random.Range(-scatterValue, scatterValue);
            var horizontalScatter = UnityEngine.Random.Range(-scatterValue, scatterValue);
            var camForward = cameraManager.GetGameCameraForward();
            // Both axes are taken perpendicular to the camera forward and to each other: one in the
            // forward's vertical plane, one level. Looking straight up or down would make both zero.
            var verticalScatterVector =Vector3.Cross(Vector3.Cross(camForward, Vector3.up), camForward).normalized * verticalScatter;
            var horizontalScatterVector = Vector3.Cross(camForward, Vector3.up).normalized * horizontalScatter;
            return verticalScatterVector + horizontalScatterVector;
        }
        
        private float GetScatterValue(WeaponConfig weaponConfig, float timeSinceLastShot)
        {
            var stability = weaponConfig[WeaponStatType.Stability];
            var startScatter = weaponConfig.StartScatter;
            var scatterRecoveryTime = weaponConfig.ScatterRecoveryTime;
            
            // Scatter peaks right after a shot at 2 * startScatter + 1/stability and decays as 0.1
            // to the power t/recoveryTime, then drops to startScatter once t passes recoveryTime.
            // E.g. stability 10, start 0.02, recovery 0.5: t 0 gives 0.14, t 0.25 about 0.058, t
            // 0.5 gives 0.032, later 0.02.
            var scatterDelta = 1 / stability + startScatter;
            var recoveryExpValue = timeSinceLastShot > scatterRecoveryTime ? 
                0 : Mathf.Pow(0.1f, timeSinceLastShot / scatterRecoveryTime);
            return startScatter + scatterDelta * recoveryExpValue;
        }

        private void InitHitTransmitters()
        {
            // All four environment object types route to the environment manager.
            hitTransmitters = new Dictionary<Type, IHitTransmitter>
            {
                {typeof(BossHittable), bossManager},
                {typeof(SwarmHittable), swarmManager},
                {typeof(BaseEnvironmentObject), environmentManager},
                {typeof(DetonateEnvironmentObject), environmentManager},
                {typeof(BreakingEnvironmentObject), environmentManager},
                {typeof(KillerEnvironmentObject), environmentManager}
            };

            // Auto attack skips these types and fires at any hittable outside this list; manual
            // shots still damage them.
            ignoreForAutoAttackHittables = new List<Type>
            {
                typeof(BaseEnvironmentObject),
                typeof(DetonateEnvironmentObject),
                typeof(BreakingEnvironmentObject),
                typeof(KillerEnvironmentObject)
            };
        }

        private bool IsIgnoredForAutoAttack(Hittable hittable)
        {
            // Matches the exact runtime type, so a subclass of a listed type is not ignored.
            return ignoreForAutoAttackHittables.Contains(hittable.GetType());
        }
        
        private struct ShotResult
        {
            public Hittable ShotHittable;
            public Vector3 HitPosition;
            public float RayLength;
        }

        private void InitAutoAttack()
        {
            optionsUiController.AddListener(new OptionsChengedEvent(), AutoAttackStateChanged);
            
            // A choice saved from the options wins, defaulting to on if its value is missing.
            // Otherwise the remote config value is used and saved, but the changed flag stays
            // unset, so remote config decides again next time.
            if (preferenceManager.LoadValue(OptionsKeys.IsAutoAttackChanged, false))
            {
                isAutoAttack = preferenceManager.LoadValue(OptionsKeys.IsAutoAttackKey, true);
            }
            else
            {
                isAutoAttack = remoteConfigManager.GetBoolValue(RemoteConfigParameterName.IsAutoAttack);
                preferenceManager.SaveValue(OptionsKeys.IsAutoAttackKey, isAutoAttack);
            }
        }

        private void AutoAttackStateChanged(OptionsChengedEvent optionsChangedEvent)
        {
            isAutoAttack = optionsChangedEvent.IsAutoAttack;
        }
    }
}
