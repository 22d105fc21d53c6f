/*
 * Runs the enemy swarm. It spawns enemies from pooled prefabs into EnemyContainer records and
 * indexes them by ID and by path sector. On each physics step it lets the IMobBehaviour for each
 * enemy's type move, attack and finish dying every container. Hits arrive through TransmitHit,
 * which asks the behaviour whether the enemy died and then plays the damage, death or headshot
 * effects. Behaviours call back into StartEnemyDie, EndEnemyDie, HitPlayer and GetAvoidanceVector,
 * and the avoidance steering reads the sector index that ControlEnemySector keeps current, plus
 * obstacles registered from outside. PostResolved has to run before FixedUpdate does any work,
 * because it builds the behaviour table and the vocal timer that the updates use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Brarorix.Concept.Common.Pool;
using Brarorix.Concept.Common.VisualEffects;
using Brarorix.Concept.Global;
using Brarorix.Concept.Global.MobsData;
using Brarorix.Concept.Global.RemoteConfig;
using Brarorix.Concept.Global.Sound;
using Brarorix.Concept.Round.Camera;
using Brarorix.Concept.Round.GameUI;
using Brarorix.Concept.Round.Path;
using Brarorix.Concept.Round.PickUp;
using Brarorix.Concept.Round.Player;
using Brarorix.Concept.Round.Scenario;
using Brarorix.Concept.Round.Swarm.MobBehaviours;
using Brarorix.Injectro.Core;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Brarorix.Concept.Round.Swarm
{
	[Singleton]
	public class SwarmManager :
		MonoBehaviour, 
		ISwarmManager, 
		IPostResolved,
		IBean,
		IHitTransmitter
	{
		/// <summary>
		/// Seconds an enemy model stays out before it goes back to the pool; a special death model
		/// gets this on top of its clip length.
		/// </summary>
		private const float TimeToReturnToPool = 3.0f;
		/// <summary>
		/// Angle in degrees: GetAvoidanceVector skips obstacles that lie beyond the target inside
		/// this cone around the move direction, and HitPlayer plays the extra vocal when its roll
		/// of 1..99 is below it (19 of 99 values).
		/// </summary>
		private const int IgnoreSectorAngle = 20;
		/// <summary>
		/// GetAvoidanceVector treats left and right as a tie when their angles from the move
		/// direction differ by less than this and the two rays are more than MaxDiffBtwDirections
		/// apart.
		/// </summary>
		private const int MinDiffBtwDirections = 5;
		private const int MaxDiffBtwDirections = 175;
		/// <summary>
		/// A steering direction is reused for this many seconds before GetAvoidanceVector
		/// recomputes it.
		/// </summary>
		private const float MoveOnDirectionTime = 0.2f;
		/// <summary>
		/// Percent of MaxHP at or below which a hit that does not kill still plays the damage
		/// effect.
		/// </summary>
		private const float CriticalHealthPercent = 30;
		/// <summary>
		/// RandomVocal runs once per VocalPeriod seconds and plays a sound with VocalProbability.
		/// </summary>
		private const float VocalPeriod = 1f;
		private const float VocalProbability = 0.2f;
		/// <summary>
		/// Seconds a freshly spawned enemy stays invisible before EnableRendererUpdate shows it.
		/// </summary>
		private const float RenderersEnableDelay = 0.25f;
		private const float DeathSpecialAnimationChance = .5f;

		/// <summary>
		/// Must be assigned in the inspector; PostResolved throws without it.
		/// </summary>
		[SerializeField] private MobDatabase database;

		[Inject] private IPoolManager poolManager;
		[Inject] private IPathManager pathManager;
		[Inject] private IScenarioManager scenarioManager;
		[Inject] private IPlayerManager playerManager;
		[Inject] private ISoundManager soundManager;
		[Inject] private IVFXManager visualEffectsManager;
		[Inject] private IGameUIController gameUiController;
		[Inject] private ICameraManager cameraManager;
		[Inject] private IRemoteConfigManager remoteConfigManager;
		[Inject] private IPickUpManager pickUpManager;

		// EnemyContainer.ID to its container
		private readonly Dictionary<int, EnemyContainer> idToEnemyContainers = new Dictionary<int, EnemyContainer>();

		// sectorID to all enemies standing in that sector
		private readonly Dictionary<int, List<int>> enemiesSectors = new Dictionary<int, List<int>>();

		/// <summary>
		/// Holds one shared behaviour instance per type, added in PostResolved; looking up a type
		/// that was never added throws KeyNotFoundException.
		/// </summary>
		private readonly Dictionary<MobBehaviourType, IMobBehaviour> mobBehaviours =
			new Dictionary<MobBehaviourType, IMobBehaviour>();

		// every enemy not yet removed (dying ones included)
		private readonly List<EnemyContainer> containers = new List<EnemyContainer>();

		/// <summary>
		/// Scratch lists reused on every call to avoid allocations; any list returned from them is
		/// overwritten by the next call.
		/// </summary>
		private readonly List<EnemyContainer> nearbyEnemiesCache = new List<EnemyContainer>();
		private readonly List<EnemyContainer> enemyContainersWithDisabledRenderers = new List<EnemyContainer>();
		private readonly List<EnemyContainer> enemyContainersWithDisabledRenderersToDelete = new List<EnemyContainer>();
		private readonly List<Obstacle> nearbyObstaclesCache = new List<Obstacle>();
		/// <summary>
		/// Not readonly because it is passed by ref to the path manager.
		/// </summary>
		private List<int> aroundSectorsCache = new List<int>();
		/// <summary>
		/// Obstacles registered from outside, keyed by the IDs that AddDynamicObstacle hands out.
		/// </summary>
		private readonly Dictionary<int, Obstacle> dynamicObstacles = new Dictionary<int, Obstacle>();
		private readonly NearbyObstaclesComparer nearbyObstaclesComparer = new NearbyObstaclesComparer();

		/// <summary>
		/// Effect parameter objects shared by every TransmitHit call; each hit overwrites them
		/// before playing.
		/// </summary>
		private readonly ParentedVFXParameters onDamageReceivedVisualEffects = new ParentedVFXParameters();
		private readonly SimpleDirectedVFXParameters onHeadshotVisualEffect = new SimpleDirectedVFXParameters();
		/// <summary>
		/// Source of enemy IDs; it only grows, so an ID is never reused within this manager.
		/// </summary>
		private int spawnedEnemiesCount;
		private Vector3 targetPosition;
		/// <summary>
		/// Starts at 0 and is incremented before use, so the first obstacle ID is 1.
		/// </summary>
		private int lastDynamicObstaclesID = 0;

		private SlowUpdateProc vocalSlowUpdate;
		/// <summary>
		/// Starts at 0, so a player who starts in sector 0 triggers no PlayerChangedSector on the
		/// first step.
		/// </summary>
		private int lastPlayerSector;

        /// <summary>
        /// Validates the database, warms up five pooled models per scenario enemy name, starts the
        /// vocal timer and builds the two behaviours with the managers they need.
        /// </summary>
        public void PostResolved()
        {
            if (database == null)
            {
                throw new Exception("Enemies database not found!");
            }

			// initialize slow updates
			vocalSlowUpdate = new SlowUpdateProc(RandomVocal, VocalPeriod);

			var enemyNames = scenarioManager.GetScenarioEnemies();
            // A null or empty enemy list skips pool warm-up.
            if (enemyNames is { Count: > 0 })
            {
                foreach (var enemyName in enemyNames) 
				{
                    poolManager.InitPoolingPrefab(database.GetMobStats(enemyName).ModelPrefab, 5);
                }
            }

			// Dictionary.Add throws on a duplicate key, so a second run on the same instance would
			// fail here.
			mobBehaviours.Add(MobBehaviourType.BaseMonster, new BaseMobBehaviour { soundManager = soundManager, swarmManager = this, poolManager = poolManager });
			mobBehaviours.Add(MobBehaviourType.Trooper, new ShootMobBehaviour { soundManager = soundManager, swarmManager = this, poolManager = poolManager, visualEffectsManager = visualEffectsManager, playerManager = playerManager });
		}

		/// <summary>
		/// Scans every container linearly, dying ones included, and returns -1 when there are none.
		/// Seeding with the first entry means only a strictly smaller distance replaces it; for
		/// example, distances 4, 2, 2 return the second enemy.
		/// </summary>
		public int GetNearestEnemyID(Vector3 position) {
			var nearestDist = 0f;
			var enemyID = -1;
			if (containers.Count > 0 && containers[0] != null)
			{
				var container = containers[0];
				enemyID = container.ID;
				nearestDist = Vector3.Distance(position, container.Position);
			}

			for (var i = 0; i < containers.Count; i++)
			{
				var container = containers[i];
				
				var dist = Vector3.Distance(position, container.Position);
				if (nearestDist > dist)
				{
					enemyID = container.ID;
					nearestDist = dist;
				}
			}

			return enemyID;
		}

		/// <summary>
		/// Appends the IDs of every container within the radius, boundary included and dying
		/// enemies included, without clearing first; the caller owns the list's contents.
		/// </summary>
		public void GetEnemiesIDInRadius(Vector3 position, float radius, ref List<int> listToFill) {
			for (var i = 0; i < containers.Count; i++)
			{
				var container = containers[i];
				
				if (Vector3.Distance(position, container.Position) <= radius)
				{
					listToFill.Add(container.ID);
				}
			}
		}

        /// <summary>
        /// Returns a default EnemyContainerInfo for an unknown or already removed ID instead of
        /// throwing.
        /// </summary>
        public EnemyContainerInfo GetEnemyContainerInfoByID(int id)
		{
			if (idToEnemyContainers.ContainsKey(id))
				return new EnemyContainerInfo(idToEnemyContainers[id]);
			return new EnemyContainerInfo();
        }

        /// <summary>
        /// Ignores any hittable that is not a SwarmHittable. The behaviour applies the damage and
        /// reports death, then the effect is chosen: a headshot kill hides the head and plays the
        /// headshot effect, any other kill plays the death effect on the chest, and a survivor
        /// plays the damage effect only at critical health. For example, MaxHP 200 gives a
        /// threshold of 200 / 100 * 30 = 60.
        /// </summary>
        public void TransmitHit(Hittable hittable, float damage, Vector3 hitPoint, bool silent = false) {
			var swarmHittable = hittable as SwarmHittable;
			if (swarmHittable == null)
				return;
			
			// The indexer throws if this enemy ID has already been removed by EndEnemyDie.
			var enemy = idToEnemyContainers[swarmHittable.EnemyID];

			var isHeadshot = swarmHittable.HittableType == HittableType.Head;
			var isDead = mobBehaviours[enemy.Stats.BehaviourType].TransmitHit(enemy, damage, hitPoint, isHeadshot, silent);
			

			// Set before branching because both the death branch and the critical-health branch
			// play these parameters on the chest bone.
			onDamageReceivedVisualEffects.Set(enemy.Stats.damagedEffectType, enemy.BonesHelper.Chest);
			if (isHeadshot && isDead)
			{
				onHeadshotVisualEffect.Set(enemy.Stats.deathByHeadshotEffectType);
				
				onHeadshotVisualEffect.Set(enemy.BonesHelper.Head.position, Vector3.forward);
				// Scaling the head to zero hides it; SpawnEnemy scales it back to one because
				// pooled models are reused.
				enemy.BonesHelper.Head.localScale = Vector3.zero;
				if (enemy.BonesHelper.ShrinkNeckWithHead) {
					enemy.BonesHelper.Head.parent.localScale = Vector3.zero;
				}
				visualEffectsManager.PlayEffect(onHeadshotVisualEffect);
				scenarioManager.GetEventsProcessor().HeadshotPerformed(enemy.EnemyType);
			}
			else if (isDead)
			{
				onDamageReceivedVisualEffects.Set(enemy.Stats.deathEffectType);
				visualEffectsManager.PlayEffect(onDamageReceivedVisualEffects);
			}
			else if (enemy.CurrentHP <= enemy.MaxHP / 100 * CriticalHealthPercent)
			{
				visualEffectsManager.PlayEffect(onDamageReceivedVisualEffects);
			}
        }

        public bool IsPlayerSurrounded()
        {
            return false;
        }

        /// <summary>
        /// Delegates with an empty effect name, which the other overload treats as "no spawn
        /// effect".
        /// </summary>
        public void SpawnEnemy(string enemyType, Vector3 point, Quaternion rotation, int count, float spawnAreaSize = 0f)
		{
			SpawnEnemy(enemyType, point, rotation, count, string.Empty, spawnAreaSize);
		}

		/// <summary>
		/// Creates count enemies at random points within a flat disc of radius spawnAreaSize around
		/// point (radius 0 stacks them on point), all with the same rotation. The spawn sound plays
		/// once per call, even when count is 0. Each enemy is registered in both indexes and in its
		/// sector before any update can see it.
		/// </summary>
		public void SpawnEnemy(string enemyType, Vector3 point, Quaternion rotation, int count, string spawnVisualEffect, float spawnAreaSize = 0f)
        {
            soundManager.Play("SpawnFx/Simple", point, 1f);
            for (var i = 0; i < count; i++)
			{
				var enemyStats = GetEnemyStats(enemyType);

				var container = new EnemyContainer();

				var id = spawnedEnemiesCount;
				spawnedEnemiesCount += 1;
				container.ID = id;
				
				// The sphere sample with y zeroed lands inside a horizontal disc of the given
				// radius.
				var position = Random.insideUnitSphere * spawnAreaSize;
				position.y = 0;
				position += point;
				
		        container.EnemyType = enemyType;
		        container.Stats = enemyStats;
				container.InitedObject = poolManager.GetFromPool(enemyStats.ModelPrefab, position, rotation);
				container.HittableComponents = container.InitedObject.GetComponentsInChildren<SwarmHittable>();
				container.AnimatorController = new EnemyAnimatorController(container.InitedObject.GetComponent<Animator>(), enemyStats.AttackSpeed, enemyStats.MovementAnimationSpeed);
				
				// Remote multipliers are read per enemy; for example, MaxHealth 100 with MobHealth
				// 1.5 gives 150 HP.
				var healthRemoteValue = (float)remoteConfigManager.GetDoubleValue(RemoteConfigParameterName.MobHealth);
				var damageRemoteValue = (float)remoteConfigManager.GetDoubleValue(RemoteConfigParameterName.MobDamage);

				container.CurrentHP = container.MaxHP = enemyStats.MaxHealth * healthRemoteValue;
				container.BonesHelper = container.InitedObject.GetComponent<BonesHelper>();
				container.Damage = enemyStats.AttackDamage * damageRemoteValue;
				container.IsDead = false;
				container.Renderers = container.InitedObject.GetComponentsInChildren<Renderer>();
				container.RenderersEnableTimer = RenderersEnableDelay;
				// Undoes the zero scale a headshot left on a pooled model.
				container.BonesHelper.Head.localScale = Vector3.one;
				if (container.BonesHelper.ShrinkNeckWithHead) {
					container.BonesHelper.Head.parent.localScale = Vector3.one;
				}
				// Hidden until EnableRendererUpdate shows them after RenderersEnableDelay.
				foreach (var renderer in container.Renderers) renderer.enabled = false;
				enemyContainersWithDisabledRenderers.Add(container);

				// Re-enables colliders that StartEnemyDie switched off on a reused model, and tags
				// each hittable with the ID that TransmitHit uses for lookup.
				for (var j = 0; j < container.HittableComponents.Length; j++)
				{
					var hittable = container.HittableComponents[j];
					
					hittable.EnemyID = id;
					hittable.HittableCollider.enabled = true;
				}

				idToEnemyContainers.Add(id, container);
				containers.Add(container);

				// Indexes the enemy into its sector and fills its around-sector list, which
				// avoidance reads on the first move.
				ControlEnemySector(container);

				if (!string.IsNullOrEmpty(spawnVisualEffect)) {
					var vfxParams = new ParentedVFXParameters();
					vfxParams.Set(spawnVisualEffect, container.InitedObject.transform);
					visualEffectsManager.PlayEffect(vfxParams);
				}
			}
		}

		/// <summary>
		/// Applies the damage to the player, then plays the given sound, sometimes a player vocal,
		/// the blood UI and the camera hit effect.
		/// </summary>
		public void HitPlayer(float damage, Vector3 position, string sound)
		{
			playerManager.HitPlayer(damage, position);

			soundManager.Play(sound, position, 1f);
			if (Random.Range(1, 100) < IgnoreSectorAngle)
				soundManager.Play("Hit/PlayerVocal", position, 1f);
			gameUiController.EmitBlood();
			
			cameraManager.StartCameraEffect(CameraEffect.Hit);
		}

		/// <summary>
		/// Dying enemies still count until EndEnemyDie removes them.
		/// </summary>
		public bool HaveLivingEnemies() {
			return containers.Count > 0;
		}

		/// <summary>
		/// Locks every remaining enemy, dying ones included, into the celebrate animation.
		/// </summary>
		public void PlayerLose() {
			for (var i = 0; i < containers.Count; i++)
			{
				var enemy = containers[i];
				enemy.AnimatorController.UpdateAnimationState(EnemyAnimationState.Celebrate, lockState: true);
			}
		}

		/// <summary>
		/// The caller keeps the returned ID to move or remove the obstacle later.
		/// </summary>
		public int AddDynamicObstacle(Vector3 position, float radius) {
			lastDynamicObstaclesID += 1;
			dynamicObstacles.Add(lastDynamicObstaclesID, new Obstacle {Position = position, Radius = radius});
			return lastDynamicObstaclesID;
		}

		/// <summary>
		/// Unknown IDs are ignored, so an obstacle that was removed cannot be brought back through
		/// this method.
		/// </summary>
		public void UpdateDynamicObstacle(int id, Vector3 position, float radius) {
			if (!dynamicObstacles.ContainsKey(id)) return;
			dynamicObstacles[id] = new Obstacle {Position = position, Radius = radius};
		}

		/// <summary>
		/// Moves the obstacle and keeps its current radius.
		/// </summary>
		public void UpdateDynamicObstacle(int id, Vector3 position) {
			if (!dynamicObstacles.ContainsKey(id)) return;
			UpdateDynamicObstacle(id, position, dynamicObstacles[id].Radius);
		}

		public void RemoveDynamicObstacle(int id) {
			if (!dynamicObstacles.ContainsKey(id)) 
				return;
			dynamicObstacles.Remove(id);
		}

		/// <summary>
		/// Each call subtracts the step's delta from every hidden enemy's timer and enables its
		/// renderers once the timer is at or below zero. With a 0.02 s fixed step and a 0.25 s
		/// delay, they appear on the fourteenth call. Removal happens in a second pass because the
		/// list cannot change while it is being enumerated.
		/// </summary>
		private void EnableRendererUpdate()
		{
			if (enemyContainersWithDisabledRenderers.Count <= 0) return;
			foreach (var container in enemyContainersWithDisabledRenderers) {
				if (container.RenderersEnableTimer <= 0) {
					foreach (var renderer in container.Renderers) {
						renderer.enabled = true;
						enemyContainersWithDisabledRenderersToDelete.Add(container);
					}
				}

				container.RenderersEnableTimer -= Time.deltaTime;
			}

			foreach (var container in enemyContainersWithDisabledRenderersToDelete) 
			{
				enemyContainersWithDisabledRenderers.Remove(container);
			}
			enemyContainersWithDisabledRenderersToDelete.Clear();
		}

        /// <summary>
        /// Does nothing until the path directions map is ready. Move runs first so sectors are
        /// current, then attack, then die, all against one target position read per step.
        /// </summary>
        private void FixedUpdate()
		{
			if (!pathManager.DirectionsMapInited())
				return;
			
			targetPosition = scenarioManager.GetEnemyTargetPosition();

			MoveSwarmUpdate();
			AttackSwarmUpdate();
			DeadSwarmUpdate();

			vocalSlowUpdate.ProceedOnFixedUpdate();
			EnableRendererUpdate();
		}

		private MobStats GetEnemyStats(string enemyName) {
			return database.GetMobStats(enemyName);
		}

		/// <summary>
		/// Any container can be picked, dying ones included.
		/// </summary>
		private void RandomVocal() {
			if (containers.Count == 0)
				return;
			
			if (Random.Range(0f, 1f) < VocalProbability)
			{
				var container = containers[Random.Range(0, containers.Count)];
				soundManager.Play(container.Stats.VocalizeSound, container.Position);
			}
		}

		/// <summary>
		/// Only the Trooper behaviour is told when the player's sector changes. An enemy is
		/// re-indexed only when its behaviour reports that its sector changed.
		/// </summary>
		private void MoveSwarmUpdate()
		{
			var playerSector = pathManager.GetSector(playerManager.GetCurrentPlayerPosition());

			if (playerSector != lastPlayerSector)
			{
				lastPlayerSector = playerSector;
				mobBehaviours[MobBehaviourType.Trooper].PlayerChangedSector();
			}

			for (var i = 0; i < containers.Count; i++)
			{
				var container = containers[i];
				
				var isSectorChanged = mobBehaviours[container.Stats.BehaviourType].MoveUpdate(container, targetPosition);

				if (isSectorChanged)
					ControlEnemySector(container);
			}
		}

		private void AttackSwarmUpdate()
		{
			for (var i = 0; i < containers.Count; i++)
			{
				var container = containers[i];
				
				mobBehaviours[container.Stats.BehaviourType].AttackUpdate(container, targetPosition);
			}
		}

		private void DeadSwarmUpdate()
		{
			for (var i = 0; i < containers.Count; i++)
			{
				var container = containers[i];
				
				mobBehaviours[container.Stats.BehaviourType].DieUpdate(container);
			}
		}

		/// <summary>
		/// Repeat calls return early because of IsDead, so one death gives one sound and one drop.
		/// A headshot always uses die variant 2. Otherwise, with death models available, half the
		/// time a random one takes the enemy's pose and the enemy model is hidden; failing that,
		/// the normal die animation locks. The container stays in every index until EndEnemyDie.
		/// </summary>
		public void StartEnemyDie(EnemyContainer container, bool byHeadshot)
		{
			if (container.IsDead) {
				return;
			}

			container.CurrentState = EnemyState.Die;
			container.IsDead = true;

			if (byHeadshot) {
				container.AnimatorController.UpdateAnimationState(EnemyAnimationState.Die, 2, true);
			} else if (container.Stats.DieModelPrefabList != null && container.Stats.DieModelPrefabList.Count > 0 &&
			           Random.Range(0f, 1f) < DeathSpecialAnimationChance) {
				var dieModelPrefab = container.Stats.DieModelPrefabList[Random.Range(0, container.Stats.DieModelPrefabList.Count)];
				var specialDeathModel = poolManager.GetFromPool(dieModelPrefab);
				specialDeathModel.transform.position = container.InitedObject.transform.position;
				specialDeathModel.transform.rotation = container.InitedObject.transform.rotation;
				// Uses the length of the clip now playing on layer 0 of the new model. The pool
				// takes that model back after this length plus TimeToReturnToPool.
				var specialAnimationLength = specialDeathModel.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length;
				container.DeadAnimationLength = specialAnimationLength;
				poolManager.ReturnToPoolWithDelay(specialDeathModel, specialAnimationLength + TimeToReturnToPool);
				container.InitedObject.SetActive(false);
			} else {
				container.AnimatorController.UpdateAnimationState(EnemyAnimationState.Die, lockState: true);
			}
			
			// Switching colliders off stops later hits from reaching a dying enemy.
			for (var i = 0; i < container.HittableComponents.Length; i++)
			{
				var hittable = container.HittableComponents[i];

				hittable.HittableCollider.enabled = false;
			}
			
			soundManager.Play("Enemy/Dying", container.Position);

			// The drop spawns one unit above the enemy.
			pickUpManager.DropPickUp(container.Stats.PickUpStuff.GetDropStuff(), container.Position + Vector3.up);
		}

		/// <summary>
		/// Removes the enemy from both indexes and from its last sector bucket, pools its model
		/// after the delay and reports the kill. It has no repeat guard, so each call reports one
		/// kill.
		/// </summary>
		public void EndEnemyDie(EnemyContainer container)
		{
			soundManager.Stop(container.MoveSoundId);
			
			idToEnemyContainers.Remove(container.ID);
			containers.Remove(container);

			enemiesSectors[container.CurrentSectorInfo.ID].Remove(container.ID);
			
			poolManager.ReturnToPoolWithDelay(container.InitedObject, TimeToReturnToPool);
			
			scenarioManager.GetEventsProcessor().EnemyKilled(container.EnemyType);
		}

		/// <summary>
		/// Returns the shared cache holding the path manager's neighbour sectors plus the sector
		/// itself; the next call overwrites it.
		/// </summary>
		private List<int> FillAroundSectorsList(int sector) {
			aroundSectorsCache.Clear();
			pathManager.GetAroundSectorsNonAlloc(sector, ref aroundSectorsCache);
			
			aroundSectorsCache.Add(sector);
			return aroundSectorsCache;
		}


		/// <summary>
		/// Gathers the containers standing in the given sectors, except mainID, into the shared
		/// cache. Sectors that never got a bucket are skipped.
		/// </summary>
		private List<EnemyContainer> FillNearbyEnemiesList(int mainID, List<SectorInfo> aroundSectors)
		{
			nearbyEnemiesCache.Clear();
			for (var i = 0; i < aroundSectors.Count; i++)
			{
				var sector = aroundSectors[i];
				if (!enemiesSectors.TryGetValue(sector.ID, out var sectorEnemyIDs))
				{
					continue;
				}

				for (var j = 0; j < sectorEnemyIDs.Count; j++)
				{
					var id = sectorEnemyIDs[j];
					
					if (id == mainID)
						continue;
					
					nearbyEnemiesCache.Add(idToEnemyContainers[id]);
				}
			}
			
			return nearbyEnemiesCache;
		}

		/// <summary>
		/// Turns each neighbour into a circle of its stats radius and each unwalkable around-sector
		/// into a circle of sector size, written into the shared cache.
		/// </summary>
		private List<Obstacle> FillCollisionObjectList(List<EnemyContainer> nearbyEnemies, List<SectorInfo> aroundSectors) {
			nearbyObstaclesCache.Clear();
			
			for (var i = 0; i < nearbyEnemies.Count; i++)
			{
				var enemy = nearbyEnemies[i];
				nearbyObstaclesCache.Add(new Obstacle {Position = enemy.Position, Radius = enemy.Stats.Radius});
			}

			for (var i = 0; i < aroundSectors.Count; i++)
			{
				var sector = aroundSectors[i];

				if (!sector.IsWalkable) {
					nearbyObstaclesCache.Add(new Obstacle {Position = sector.Position, Radius = sector.Radius});
				}
			}

			return nearbyObstaclesCache;
		}

		/// <summary>
		/// Returns the cached direction while it is younger than MoveOnDirectionTime. Otherwise it
		/// treats enemies, unwalkable sectors and dynamic obstacles as circles and sweeps two rays,
		/// which start along moveDirection, past each circle they point into. It keeps whichever
		/// ray turns less and caches that choice with the current time.
		/// </summary>
		public Vector3 GetAvoidanceVector(EnemyContainer mainContainer, Vector3 moveDirection, float distanceToTarget)
		{
			if (Time.time - mainContainer.SetDirectionTime < MoveOnDirectionTime)
			{
				return mainContainer.LastDirection;
			}

			var nearbyEnemies = FillNearbyEnemiesList(mainContainer.ID, mainContainer.AroundSectorsInfo);
			var nearbyObstacles = FillCollisionObjectList(nearbyEnemies, mainContainer.AroundSectorsInfo);
			// Appends to the same cache list that FillCollisionObjectList returned, so dynamic
			// obstacles join every recompute.
			nearbyObstacles.AddRange(dynamicObstacles.Values);
			
			var mainPosition = mainContainer.Position;

			var leftDir = moveDirection;
			var rightDir = moveDirection;

			nearbyObstaclesComparer.MainPosition = mainPosition;
			nearbyObstaclesComparer.MoveDirection = moveDirection;
			// Sorts by angle from the move direction, smallest first, so each ray meets obstacles
			// in the order it is swept outward.
			nearbyObstacles.Sort(nearbyObstaclesComparer);
			for (var i = 0; i < nearbyObstacles.Count; i++)
			{
				var nearbyObstacle = nearbyObstacles[i];

				var diff = nearbyObstacle.Position - mainPosition;
				diff.Normalize();

				// Skips obstacles that are farther than the target and lie ahead within the ignore
				// cone.
				if (Vector3.Distance(nearbyObstacle.Position, mainPosition) > distanceToTarget && Vector3.Angle(diff, moveDirection) < IgnoreSectorAngle)
					continue;
				
				var radius = nearbyObstacle.Radius;
				// Clamping the distance to at least the radius keeps the Asin argument at 1 or
				// less; from inside a circle the half-angle is 90°. For example, radius 1 at
				// distance 2 gives Asin(0.5) = 30°.
				var distance = Mathf.Max(Vector3.Distance(mainPosition, nearbyObstacle.Position), radius);

				var angleLeft = Vector3.Angle(leftDir, diff) * Mathf.Deg2Rad;
				var obstacleHalfAngle = Mathf.Asin(radius / distance);
				if (angleLeft < obstacleHalfAngle)
				{
					// Rotates the centre direction by the half-angle about world up, onto the
					// circle's edge; the other ray uses the negative angle.
					leftDir = Quaternion.AngleAxis(obstacleHalfAngle * Mathf.Rad2Deg, Vector3.up) * diff;
					
					VisualDebug.DrawRay(mainPosition, leftDir, new Color(0f, 2f * (i + 1) / nearbyObstacles.Count, 0f));
				}

				var angleRight = Vector3.Angle(rightDir, diff) * Mathf.Deg2Rad;
				if (angleRight < obstacleHalfAngle)
				{
					rightDir = Quaternion.AngleAxis(-obstacleHalfAngle * Mathf.Rad2Deg, Vector3.up) * diff;
					
					VisualDebug.DrawRay(mainPosition, rightDir, new Color(2f * (i + 1) / nearbyObstacles.Count, 0f, 0f));
				}
			}
			
			VisualDebug.DrawRay(mainPosition, leftDir, Color.yellow);
			VisualDebug.DrawRay(mainPosition, rightDir, Color.cyan);

			// Positive when the left ray turns more than the right; for example, left 40° and
			// right 25° gives 15, so the right ray is chosen.
			var diffBtwDirections = Vector3.Angle(moveDirection, leftDir) - Vector3.Angle(moveDirection, rightDir);

			// When both rays turn about equally and point almost opposite, the enemy's
			// IsRightHander flag picks the side, so the choice does not depend on tiny angle
			// differences.
			if (Mathf.Abs(diffBtwDirections) < MinDiffBtwDirections && Vector3.Angle(rightDir, leftDir) > MaxDiffBtwDirections)
				moveDirection = mainContainer.IsRightHander ? leftDir : rightDir;
			else
				moveDirection = diffBtwDirections < 0 ? leftDir : rightDir;

			mainContainer.LastDirection = moveDirection;
			mainContainer.SetDirectionTime = Time.time;
			
			return moveDirection;
		}

		/// <summary>
		/// Rechecks line of sight through the behaviour whenever the sector ID differs.
		/// </summary>
		private void OnEnemySectorChange(EnemyContainer container) {
			container.TargetInSight = mobBehaviours[container.Stats.BehaviourType].CheckTargetInSight(container);
		}

		/// <summary>
		/// Moves the enemy's ID into the bucket of the sector at its position and refreshes its
		/// sector info and around-sector list. A negative or unwalkable sector leaves the old
		/// bucket and info unchanged, although sight is still rechecked.
		/// </summary>
		private void ControlEnemySector(EnemyContainer container) {
			var sector = pathManager.GetSector(container.Position);

			if (container.CurrentSectorInfo.ID != sector)
			{
				OnEnemySectorChange(container);
			}
			if (sector < 0 || !pathManager.IsSectorWalkable(sector))
				return;
			if (container.CurrentSectorInfo.ID != -1)
			{
				enemiesSectors[container.CurrentSectorInfo.ID].Remove(container.ID);
			}

			// Buckets are created on first use and never removed.
			if (!enemiesSectors.TryGetValue(sector, out var sectorEnemyIDs))
			{
				sectorEnemyIDs = new List<int>();
				enemiesSectors.Add(sector, sectorEnemyIDs);
			}
			
			sectorEnemyIDs.Add(container.ID);
			container.CurrentSectorInfo.ID = sector;
			container.CurrentSectorInfo.Height = pathManager.GetHeight(container.Position);
			container.CurrentSectorInfo.IsWalkable = pathManager.IsSectorWalkable(sector);
			container.CurrentSectorInfo.Direction = pathManager.GetDirection(container.Position);
			
			container.AroundSectorsInfo.Clear();

			// The shared cache is copied into SectorInfo entries right away, before anything can
			// overwrite it.
			var aroundSectors = FillAroundSectorsList(sector);

			for (var i = 0; i < aroundSectors.Count; i++)
			{
				var aroundSector = aroundSectors[i];
				container.AroundSectorsInfo.Add(new SectorInfo {ID = aroundSector, IsWalkable = pathManager.IsSectorWalkable(aroundSector), Position = pathManager.GetSectorPosition(aroundSector), Radius = pathManager.GetSectorSize()});
			}
		}

		/// <summary>
		/// A circle on the ground plane that avoidance steers around.
		/// </summary>
		private struct Obstacle
		{
			public Vector3 Position;
			public float Radius;
		}

		/// <summary>
		/// Orders obstacles by the angle between MoveDirection and each obstacle's direction from
		/// MainPosition, smallest first; both fields must be set before each Sort.
		/// </summary>
		private class NearbyObstaclesComparer: IComparer<Obstacle>
		{
			public Vector3 MainPosition;
			public Vector3 MoveDirection;
			
			public int Compare(Obstacle x, Obstacle y)
			{
				Vector3 dirX = x.Position - MainPosition;
				Vector3 dirY = y.Position - MainPosition;

				return Math.Sign(Vector3.Angle(MoveDirection, dirX) - Vector3.Angle(MoveDirection, dirY));
			}
		}
	}
}
