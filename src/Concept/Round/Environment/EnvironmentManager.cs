/*
 * Keeps the round's environment objects, applies damage to them and lets them damage others.
 * InitEnvironmentObjects must run once the scene's LocationContent exists: it numbers every listed
 * object, wraps each in a container holding its HP and gathers killer objects for per-frame
 * ticking. Until it has run, TransmitHit and Update do nothing. TransmitHit lowers the HP of
 * breakable objects and either plays hit feedback or destroys the object, and destroying a
 * detonating object damages nearby hittables. Damage sent to others goes through hitTransmitters,
 * which PostResolved fills with the boss and swarm managers keyed by hittable type.
 */
using System.Collections.Generic;
using UnityEngine;
using Brarorix.Injectro.Core;
using Brarorix.Concept.Common.VisualEffects;
using Brarorix.Concept.Global.Sound;
using Brarorix.Concept.Round.Swarm;
using Brarorix.Concept.Round.Boss;
using Brarorix.Concept.Round.Shoot;
using Brarorix.Concept.Round.Player;
using UnityEngine.Playables;

namespace Brarorix.Concept.Round.Environment
{
    // Environment manager that contains all environments objects at game
    [Singleton]
    [PostResolveDependency]
    public class EnvironmentManager : MonoBehaviour, IEnvironmentManager, IPostResolved, IHitTransmitter
    {
        [Inject] private IVFXManager visualEffectsManager = default;
        [Inject] private ISoundManager soundManager = default;
        [Inject] private ISwarmManager swarmManager = default;
        [Inject] private IBossManager bossManager = default;
        [Inject] private IShootManager shootManager = default;
        [Inject] private IPlayerManager playerManager = default;

        /// <summary>
        /// The key is the index in LocationContent's array, which is also written into each
        /// object's ObjectID, so TransmitHit finds a container from the hit object alone.
        /// </summary>
        private Dictionary<int, EnvironmentObjectContainer> environmentObjects = null;
        private Dictionary<System.Type, IHitTransmitter> hitTransmitters = null;
        /// <summary>
        /// A scratch buffer shared by the killer tick and Detonate; each one fills it, dispatches
        /// and clears it before returning.
        /// </summary>
        private readonly List<Hittable> affectedEntities = new List<Hittable>();
        /// <summary>
        /// Holds the directors started by the last PlayTimelines call, which are stopped and hidden
        /// when the next call arrives.
        /// </summary>
        private Queue<PlayableDirector> playableDirectorsQueue;

        private List<EnvironmentObjectContainer> tickObjects = null;
        /// <summary>
        /// All killer objects share one batch timer, so the next batch falls due 0.5 seconds after
        /// the last batch that hit something.
        /// </summary>
        private float lastTickObjectsUpdateTime = 0.0f;
        private bool tickObjectsHit;
        private const float UpdateTickObjectsDeltaTime = 0.5f;

        [SerializeField] private float disableTimeLineDistance = 500f;

        public void PostResolved()
        {
            InitHitTransmitters();
        }

        public void InitEnvironmentObjects()
        {
            // A missing LocationContent or object array leaves the collections null, which keeps
            // TransmitHit and Update as no-ops. Calling this again rebuilds everything and
            // reassigns the IDs.
            LocationContent locationContent = FindObjectOfType<LocationContent>();
            if (locationContent == null || locationContent.EnvironmentObjects == null)
            {
                return;
            }

            environmentObjects = new Dictionary<int, EnvironmentObjectContainer>();
            tickObjects = new List<EnvironmentObjectContainer>();
            for (int i = 0; i < locationContent.EnvironmentObjects.Length; ++i)
            {
                environmentObjects.Add(i, new EnvironmentObjectContainer(locationContent.EnvironmentObjects[i]));
                environmentObjects[i].EnvironmentObject.ObjectID = i;

                // This uses Unity's object-to-bool conversion, so only KillerEnvironmentObject
                // instances get ticked.
                if (environmentObjects[i].EnvironmentObject as KillerEnvironmentObject)
                {
                    tickObjects.Add(environmentObjects[i]);
                }
            }
            // Starting the timer here makes the first killer batch wait a full 0.5 seconds.
            lastTickObjectsUpdateTime = Time.time;
        }

        public void PlayTimelines(PlayableDirector[] playableDirectors)
        {
            // Every director from the previous call is stopped and deactivated before the new set
            // starts.
            if (playableDirectorsQueue != null)
            {
                foreach (var playable in playableDirectorsQueue)
                {
                    playable.Stop();
                    playable.gameObject.SetActive(false);
                }
            }
            
            foreach (var item in playableDirectors)
            {
                item.Stop();
                item.timeUpdateMode = DirectorUpdateMode.GameTime;
                // Each new director starts at a random point within its duration, so directors
                // sharing a timeline play out of step.
                item.initialTime = UnityEngine.Random.Range(0, (float)item.duration);
                item.Play();
            }
            playableDirectorsQueue = new Queue<PlayableDirector>(playableDirectors);

        }

        public void TransmitHit(Hittable hittable, float damage, Vector3 hitPoint, bool silent = true)
        {
            if (environmentObjects == null)
            {
                return;
            }

            // Only environment objects are handled here, and the lookup relies on the ObjectID
            // that InitEnvironmentObjects wrote.
            if (hittable as BaseEnvironmentObject == null)
            {
                return;
            }

            environmentObjects.TryGetValue((hittable as BaseEnvironmentObject).ObjectID , out EnvironmentObjectContainer entity);
            // A destroyed object ignores later hits, so its destroy effects play once.
            if (entity == null || entity.Destroyed)
            {
                return;
            }

            // Only breakable objects lose HP, while others keep float.MaxValue and get hit
            // feedback only. With MaxHP 10, a hit of 4 leaves 6 and plays hit feedback; a further
            // 7 takes it to -1 and destroys it.
            if (hittable as BreakingEnvironmentObject)
            {
                entity.CurrentHP -= damage;
            }

            if (entity.CurrentHP <= 0.0f)
            {
                DestroyObject(entity);
            }
            else
            {
                // silent defaults to true, which suppresses the hit sound but not the hit effect.
                HitEffect(entity, silent);
            }
        }

        void Update()
        {
            if(tickObjects == null)
            {
                return;
            }

            for (int i = 0; i < tickObjects.Count; ++i)
            {
                KillerEnvironmentObject killerObject = tickObjects[i].EnvironmentObject as KillerEnvironmentObject;
                if (killerObject != null)
                {
                    KillerEnvironmentObjectUpdate(killerObject);
                }
            }
            // The batch timer is reset once all killer objects have had their batch.
            if (tickObjectsHit)
            {
                tickObjectsHit = false;
                lastTickObjectsUpdateTime = Time.time;
            }
        }

        /// <summary>
        /// Runs every frame for each killer object. The player takes damage-per-second times frame
        /// time on every frame spent within killRadius, separate from the batch timer, while other
        /// hittables are hit in batches of up to 0.5 seconds.
        /// </summary>
        private void KillerEnvironmentObjectUpdate(KillerEnvironmentObject environmentObject)
        {
            if (environmentObject == null)
                return;

            var killRadius = environmentObject.GetKillRadius();
            var damage = environmentObject.GetDamagePerSecond() * Time.deltaTime;
            var position = environmentObject.transform.position;

            if (Vector3.Distance(playerManager.GetCurrentPlayerPosition(), position) < killRadius && playerManager.IsPlayerAlive())
            {
                playerManager.HitPlayer(damage, playerManager.GetCurrentPlayerPosition());
            }

            // Until the batch falls due, only the player damage above applies.
            if (Time.time - lastTickObjectsUpdateTime < UpdateTickObjectsDeltaTime)
            {
                return;
            }

            // Batch damage is elapsed time, at most one tick's (the timer runs on while nothing is in
            // reach), times damage per second, e.g. 0.6 s at 5 per second gives 2.5.
            damage = Mathf.Min(Time.time - lastTickObjectsUpdateTime, UpdateTickObjectsDeltaTime) * environmentObject.GetDamagePerSecond();
            // Hittables are found with the shoot layer mask, and the killer's own hittable is left
            // out.
            Collider[] colliders = Physics.OverlapSphere(position, killRadius, shootManager.GetShootLayerMask());
            foreach (var col in colliders)
            {
                var hittable = col.GetComponent<Hittable>();
                if (hittable != null && hittable != environmentObject)
                {
                    affectedEntities.Add(hittable);
                }
            }
            // With nothing in reach, tickObjectsHit stays false, so Update leaves the timer
            // running and the next frame tries again; the cap on batch damage keeps that wait from
            // adding up.
            if (affectedEntities.Count == 0) return;
            for (int i = 0; i < affectedEntities.Count; i++)
            {
                // Only hittables whose exact runtime type is a key get hit, so environment objects
                // in range are skipped.
                if (!hitTransmitters.ContainsKey(affectedEntities[i].GetType()))
                {
                    continue;
                }
                // The hit point is the nearest point on the target's collider to the killer's
                // centre, and the hit is sent with sound.
                hitTransmitters[affectedEntities[i].GetType()].TransmitHit(affectedEntities[i], damage, affectedEntities[i].HittableCollider.ClosestPoint(position), false);
            }

            affectedEntities.Clear();
            tickObjectsHit = true;

        }

        /// <summary>
        /// Only breakable objects can reach zero HP, so the type check below returns before any
        /// effects for others.
        /// </summary>
        private void DestroyObject(EnvironmentObjectContainer container)
        {
            if (container == null)
            {
                return;
            }
            var position = container.ObjectTransform.position;

            var breakingEnvironmentObject = container.EnvironmentObject as BreakingEnvironmentObject;
            if (breakingEnvironmentObject == null)
            {
                return;
            }
            var vfxParameters = new SimpleDirectedVFXParameters(breakingEnvironmentObject.DestroyVisualEffect);
            vfxParameters.Position = position;
            vfxParameters.Direction = Vector3.forward;
            visualEffectsManager.PlayEffect(vfxParameters);
            soundManager.Play(breakingEnvironmentObject.DestroySoundType, position, 1.0f);

            var detonateEnvironmentObject = breakingEnvironmentObject as DetonateEnvironmentObject;
            if (detonateEnvironmentObject != null)
            {
                // Detonation runs while the object is still active, which is why Detonate leaves
                // the object's own hittable out of the overlap.
                Detonate(position, detonateEnvironmentObject);
            }

            // Deactivating the object and marking it destroyed makes later hits return early in
            // TransmitHit.
            container.EnvironmentObject.gameObject.SetActive(false);
            container.Destroyed = true;
        }

        private void HitEffect(EnvironmentObjectContainer container, bool silent = false)
        {
            if (container == null)
            {
                return;
            }
            var vfxParameters = new SimpleDirectedVFXParameters(container.EnvironmentObject.HitVisualEffect);
            vfxParameters.Position = container.ObjectTransform.position;
            visualEffectsManager.PlayEffect(vfxParameters);
            if (!silent)
            {
                soundManager.Play(container.EnvironmentObject.HitSoundType, container.ObjectTransform.position, 1.0f);
            }
        }

        private void Detonate(Vector3 position, DetonateEnvironmentObject detonateEnvironmentObject)
        {
            if (detonateEnvironmentObject == null)
            {
                return;
            }

            // Every hittable in the radius takes the same damage, ExplosionDamage times the shoot
            // manager's multiplier, whatever its distance: 40 with a multiplier of 1.5 gives 60
            // each.
            Collider[] colliders = Physics.OverlapSphere(position, detonateEnvironmentObject.ExplosionRadius, shootManager.GetShootLayerMask());
            foreach (var col in colliders)
            {
                var hittable = col.GetComponent<Hittable>();
                if (hittable != null && hittable != detonateEnvironmentObject)
                {
                    affectedEntities.Add(hittable);
                }
            }

            if (affectedEntities.Count == 0) return;
            for (int i = 0; i < affectedEntities.Count; i++)
            {
                // Environment objects have no transmitter entry, so one explosion never damages or
                // chains into another environment object.
                if (!hitTransmitters.ContainsKey(affectedEntities[i].GetType()))
                {
                    continue;
                }
                hitTransmitters[affectedEntities[i].GetType()].TransmitHit(affectedEntities[i],
                    detonateEnvironmentObject.ExplosionDamage * shootManager.GetDamageMultiplier(), affectedEntities[i].HittableCollider.ClosestPoint(position), false);
            }

            affectedEntities.Clear();
        }

        private void InitHitTransmitters()
        {
            // Keys are matched with GetType, so only these exact types are dispatched and
            // subclasses find no entry.
            hitTransmitters = new Dictionary<System.Type, IHitTransmitter>() {
                {typeof(BossHittable), bossManager},
                { typeof(SwarmHittable), swarmManager}
            };
        }
    }

    // This is container that has all environments object's data at game
    public class EnvironmentObjectContainer
    {
        public BaseEnvironmentObject EnvironmentObject;
        public float CurrentHP;
        public bool Destroyed = false;
        public Transform ObjectTransform;

        public EnvironmentObjectContainer(BaseEnvironmentObject environmentObject)
        {
            EnvironmentObject = environmentObject;
            ObjectTransform = environmentObject.transform;
            var breakingEnvironmentObject = environmentObject as BreakingEnvironmentObject;
            // CurrentHP starts at MaxHP for breakable objects and at float.MaxValue for all
            // others, so only breakable ones can fall to zero.
            CurrentHP = breakingEnvironmentObject != null ? breakingEnvironmentObject.MaxHP : float.MaxValue;
        }
    }
}
