/*
 * Declares the pooling bean's contract. InitPoolingPrefab registers a prefab, GetFromPool hands
 * out instances, and ReturnToPool or ReturnToPoolWithDelay takes them back. Each of these has a
 * Component overload and a GameObject overload, and the return calls report their outcome as a
 * bool.
 */
using Brarorix.Injectro.Core;
using UnityEngine;

namespace Brarorix.Concept.Common.Pool
{
    public interface IPoolManager : IBean
    {
        /// <summary>
        /// When initialCount is omitted, callers get the default of 2.
        /// </summary>
        void InitPoolingPrefab(GameObject prefab, int initialCount = 2);

        T GetFromPool<T>(T prefabComponent) where T : UnityEngine.Component;
        T GetFromPool<T>(T prefabComponent, Vector3 position, Quaternion rotation) where T : UnityEngine.Component;

        GameObject GetFromPool(GameObject prefab);
        GameObject GetFromPool(GameObject prefab, Vector3 position, Quaternion rotation);

        bool ReturnToPool(UnityEngine.Component objComponent);
        bool ReturnToPool(GameObject obj);

        bool ReturnToPoolWithDelay(UnityEngine.Component objComponent, float timeDelay);
        bool ReturnToPoolWithDelay(GameObject obj, float timeDelay);

        bool AddBeforeReturnEvent(GameObject obj, PoolEventProcessor.PoolEvent poolEvent);

        GameObject PrefabOf(GameObject obj);
    }
}
