/*
 * Keeps the player's allowed play area as a sphere: a pooled wall object scaled around a center,
 * plus a marker at the next route point. PostResolved must run before anything else, because it
 * builds the type-to-prefab map, takes the default wall and the marker effect from the pool, and
 * sets a starting area. Route updates recenter the sphere and move the marker. Update then watches
 * the player's distance to the wall and toggles the wall's Show animation only when that state
 * flips. Every size test adds AdditionalRadius as a margin beyond the stored radius.
 */
namespace Brarorix.Concept.Round.AvaliableArea
{
    using UnityEngine;
    using Injectro.Core;
    using Common.Pool;
    using Round.Player;
    using UIMark;
    using System.Collections.Generic;

    [Singleton]
    public class AvaliableAreaManager : MonoBehaviour, IAvaliableAreaManager, IPostResolved
    {
        /// <summary>
        /// This margin is added beyond the stored radius, both in the wall's scale and in the
        /// IsInArea test.
        /// </summary>
        private const float AdditionalRadius = 10f;
        /// <summary>
        /// The wall effect shows when the player is closer than this to the edge of the margin.
        /// </summary>
        private const float VisualEffectEnableDistance = 2f;
        private const float markYOffset = 1f;
        private const InvisibleWallType DefaultInvisibleWallType = InvisibleWallType.Empty;
        [SerializeField]
        private AvaliableAreaManagerDataBase dataBase;

        [Inject]
        private IPoolManager poolManager;

        [Inject]
        private IPlayerManager playerManager;

        [Inject]
        private IUIMarkManager markManager;

        private Dictionary<InvisibleWallType, GameObject> invisibleWallObjects;

        /// <summary>
        /// -1 means no waypoint mark is currently shown.
        /// </summary>
        private int curMarkId = -1;

        private GameObject sphereAreaPrefab;

        private GameObject sphereAreaInstance;

        private GameObject nextPointEffectInstance;

        private Vector3 currentSpherePosition;

        private float currentSphereRadius;

        /// <summary>
        /// Last near-wall state applied to the animator, so Update only calls the animator when the
        /// state changes.
        /// </summary>
        private bool visualEffectEnabled;

        private int ShowWallAnimatorHash;
        private Animator wallAnimator;

        private bool playerNearWall
        {
            get
            {
                // This is the distance left to the edge of the margin: radius 5 and a player 14
                // away give 5 + 10 - 14 = 1, which is below 2, so the player counts as near.
                return currentSphereRadius + AdditionalRadius - Vector3.Distance(currentSpherePosition, playerManager.GetCurrentPlayerPosition()) < VisualEffectEnableDistance;
            }
        }

        public void PostResolved()
        {
            InitInvisibleWallObjects();
            ShowWallAnimatorHash = Animator.StringToHash("Show");
            invisibleWallObjects.TryGetValue(DefaultInvisibleWallType, out sphereAreaPrefab);
            sphereAreaInstance = poolManager.GetFromPool(sphereAreaPrefab);
            wallAnimator = sphereAreaInstance.GetComponent<Animator>();

            nextPointEffectInstance = poolManager.GetFromPool(dataBase.NextPointEffectPrefab);
            DisableTargetEffect();
            // The starting area is centered on the origin with radius 10, so the wall's scale is
            // 20.
            SetSphereArea(Vector3.zero, AdditionalRadius);
        }

        public void SetSphereArea(Vector3 position, float radius)
        {
            sphereAreaInstance.transform.position = position;
            // The wall is scaled by radius plus margin, while the stored radius leaves the margin
            // out; radius 10 gives scale 20.
            sphereAreaInstance.transform.localScale = Vector3.one * (radius + AdditionalRadius);
            currentSpherePosition = position;
            currentSphereRadius = radius;
        }

        public void RoutePointUpdated(Vector3 curPosition, Vector3 nextPosition)
        {
            // The radius is the distance to the next point, so that point lies on the stored
            // radius and the margin lies beyond it.
            var radius = (nextPosition - curPosition).magnitude;
            SetSphereArea(curPosition, radius);
            EnableTargetEffect(nextPosition);
        }

        public void DisableTargetEffect()
        {
            nextPointEffectInstance.SetActive(false);

            if (curMarkId == -1)
            {
                return;
            }

            markManager.HideMark(curMarkId);
            curMarkId = -1;
        }

        /// <summary>
        /// The old wall is returned to the pool before the new one is taken. The stored position
        /// and radius are reapplied, and the animator is refetched for the new instance and told
        /// whether the player is near the wall.
        /// </summary>
        public void SwapSphereAreaType(InvisibleWallType type)
        {
            if (sphereAreaInstance != null)
            {
                poolManager.ReturnToPool(sphereAreaInstance);
            }

            // TryGetValue also overwrites sphereAreaPrefab, with null when the type is missing.
            if (!invisibleWallObjects.TryGetValue(type, out sphereAreaPrefab))
            {
                Debug.LogError("Object with InvisibleWallType not exist on AvaliableAreaManagerDataBase");
                return;
            }

            sphereAreaInstance = poolManager.GetFromPool(sphereAreaPrefab);
            SetSphereArea(currentSpherePosition, currentSphereRadius);
            wallAnimator = sphereAreaInstance.GetComponent<Animator>();
            // The new wall starts in the current near-wall state, because Update only reapplies
            // that state when it changes.
            wallAnimator.SetBool(ShowWallAnimatorHash, visualEffectEnabled);
        }

        public float GetAreaRadius()
        {
            return currentSphereRadius;
        }

        public bool IsInArea(Vector3 point)
        {
            return Vector3.Distance(point, currentSpherePosition) <= currentSphereRadius + AdditionalRadius;
        }

        private void InitInvisibleWallObjects()
        {
            invisibleWallObjects = new Dictionary<InvisibleWallType, GameObject>();
            foreach (var wallObject in dataBase.InvisibleWallObjects)
            {
                // Add throws if the data asset lists the same wall type twice.
                invisibleWallObjects.Add(wallObject.Type, wallObject.InvisibleWallPrefab);
            }
        }

        private void EnableTargetEffect(Vector3 position)
        {
            // The previous mark is hidden first, so only one waypoint mark is live at a time.
            if (curMarkId != -1)
            {
                markManager.HideMark(curMarkId);
                curMarkId = -1;
            }
            nextPointEffectInstance.transform.position = position;
            nextPointEffectInstance.SetActive(true);
            curMarkId = markManager.ShowMark(UIMarkType.Waypoint, position + Vector3.up * markYOffset);
        }

        private void Update()
        {
            if (!visualEffectEnabled && playerNearWall)
            {
                visualEffectEnabled = true;
                EnableWallEffect();
            }
            else if (visualEffectEnabled && !playerNearWall)
            {
                visualEffectEnabled = false;
                DisableWallEffect();
            }
        }

        private void EnableWallEffect()
        {
            wallAnimator.SetBool(ShowWallAnimatorHash, true);
        }

        private void DisableWallEffect()
        {
            wallAnimator.SetBool(ShowWallAnimatorHash, false);
        }
    }
}
