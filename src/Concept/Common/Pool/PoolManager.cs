/*
 * GetFromPool hands out the most recently returned live instance of a prefab, or clones a new one.
 * Clone records which prefab each instance came from in prefabOf. ReturnToPool uses that record to
 * run any before-return events, deactivate the object and put it back on its prefab's free list.
 * Delayed returns wait in a list that Update checks against Time.time each frame. An instance
 * cloned here stays a key of prefabOf, so it can be returned again after every later hand-out.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Brarorix.Concept.Common.Pool
{
    /// <summary>
    /// Keeps returned instances, inactive, per prefab and hands them out again before cloning the
    /// prefab. A reused instance comes back unparented, as a clone would, so a list parenting it draws
    /// it last. Instances live in the loaded scene, so a scene load destroys them; those are skipped.
    /// </summary>
    public class PoolManager : MonoBehaviour, IPoolManager
    {
        /// <summary>
        /// Free, inactive instances for each prefab; the last one added is the first handed out.
        /// </summary>
        private readonly Dictionary<GameObject, List<GameObject>> free = new Dictionary<GameObject, List<GameObject>>();
        /// <summary>
        /// Maps every instance cloned here to its prefab; an object missing from this map cannot be
        /// returned.
        /// </summary>
        private readonly Dictionary<GameObject, GameObject> prefabOf = new Dictionary<GameObject, GameObject>();
        /// <summary>
        /// Pending returns, each paired with the Time.time at or after which it is made.
        /// </summary>
        private readonly List<KeyValuePair<GameObject, float>> delayed = new List<KeyValuePair<GameObject, float>>();
        private readonly PoolEventProcessor eventProcessor = new PoolEventProcessor();

        public void InitPoolingPrefab(GameObject prefab, int initialCount = 2)
        {
            var instances = FreeOf(prefab);
            // Counts the free instances already present, so a second call with the same count
            // clones nothing.
            while (instances.Count < initialCount)
            {
                var instance = Clone(prefab);
                instance.SetActive(false);
                instances.Add(instance);
            }
        }

        public T GetFromPool<T>(T prefabComponent) where T : Component
        {
            return GetFromPool(prefabComponent.gameObject).GetComponent<T>();
        }

        public T GetFromPool<T>(T prefabComponent, Vector3 position, Quaternion rotation) where T : Component
        {
            return GetFromPool(prefabComponent.gameObject, position, rotation).GetComponent<T>();
        }

        public GameObject GetFromPool(GameObject prefab)
        {
            var instances = FreeOf(prefab);
            // Instances destroyed by a scene load compare equal to null and are dropped before one
            // is picked.
            instances.RemoveAll(instance => instance == null);
            if (instances.Count == 0)
                return Clone(prefab);

            var reused = instances[instances.Count - 1];
            instances.RemoveAt(instances.Count - 1);
            reused.transform.SetParent(null);
            reused.SetActive(true);
            return reused;
        }

        public GameObject GetFromPool(GameObject prefab, Vector3 position, Quaternion rotation)
        {
            var instance = GetFromPool(prefab);
            instance.transform.position = position;
            instance.transform.rotation = rotation;
            return instance;
        }

        public bool ReturnToPool(Component objComponent)
        {
            return ReturnToPool(objComponent.gameObject);
        }

        /// <summary>
        /// False for an object that is not a pool's instance or is already returned.
        /// </summary>
        public bool ReturnToPool(GameObject obj)
        {
            GameObject prefab;
            // The Contains check keeps an instance from sitting in the free list twice, where it
            // would be handed out to two users.
            if (obj == null || !prefabOf.TryGetValue(obj, out prefab) || FreeOf(prefab).Contains(obj))
                return false;

            // Before-return events run while the object is still active.
            eventProcessor.ProcessBeforeReturn(obj);
            obj.SetActive(false);
            FreeOf(prefab).Add(obj);
            return true;
        }

        public bool ReturnToPoolWithDelay(Component objComponent, float timeDelay)
        {
            return ReturnToPoolWithDelay(objComponent.gameObject, timeDelay);
        }

        public bool ReturnToPoolWithDelay(GameObject obj, float timeDelay)
        {
            if (obj == null || !prefabOf.ContainsKey(obj))
                return false;

            // The due time is absolute: a delay of 2 at Time.time 10 returns the object in the
            // first Update at 12 or later.
            delayed.Add(new KeyValuePair<GameObject, float>(obj, Time.time + timeDelay));
            return true;
        }

        public bool AddBeforeReturnEvent(GameObject obj, PoolEventProcessor.PoolEvent poolEvent)
        {
            eventProcessor.AddBeforeReturnEvent(obj, poolEvent);
            return true;
        }

        public GameObject PrefabOf(GameObject obj)
        {
            GameObject prefab;
            return prefabOf.TryGetValue(obj, out prefab) ? prefab : null;
        }

        private void Update()
        {
            // The loop walks a copy because entries are removed from delayed inside it.
            foreach (var entry in delayed.ToArray())
            {
                if (entry.Value > Time.time)
                    continue;

                delayed.Remove(entry);
                // A destroyed or already returned object makes ReturnToPool return false, and its
                // entry is dropped all the same.
                ReturnToPool(entry.Key);
            }
        }

        private GameObject Clone(GameObject prefab)
        {
            var instance = Instantiate(prefab);
            prefabOf[instance] = prefab;
            return instance;
        }

        private List<GameObject> FreeOf(GameObject prefab)
        {
            List<GameObject> instances;
            if (!free.TryGetValue(prefab, out instances))
            {
                instances = new List<GameObject>();
                free.Add(prefab, instances);
            }

            return instances;
        }
    }
}
