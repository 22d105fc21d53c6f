/*
 * DropPickUp spawns a pooled pickup and records it with its money. Each Update moves every pickup
 * toward a point one unit above the player and collects those within CollectDistance. Collecting
 * returns the pickup to the pool, adds the money to the goods, plays a sound and tells every
 * IGameplayEvents bean.
 */
using System.Collections.Generic;
using Brarorix.Concept.Common.Pool;
using Brarorix.Concept.Global.Goods;
using Brarorix.Concept.Global.Sound;
using Brarorix.Concept.Round.Player;
using Brarorix.Concept.Round.Scenario;
using Brarorix.Injectro.Core;
using UnityEngine;

namespace Brarorix.Concept.Round.PickUp
{
    /// <summary>
    /// The dropped pickups: each flies to the player and is collected when near, its money going
    /// to the goods and to every gameplay-events bean of the scene.
    /// </summary>
    [Singleton]
    public class PickUpManager : MonoBehaviour, IPickUpManager
    {
        public float FlySpeed = 5f;
        public float CollectDistance = 0.5f;

        [Inject] private IPoolManager poolManager;
        [Inject] private IPlayerManager playerManager;
        [Inject] private IGoodsManager goodsManager;
        [Inject] private ISoundManager soundManager;
        [Inject] private IGameplayEvents[] gameplayEvents;

        /// <summary>
        /// Pairs each live pickup object with its money amount.
        /// </summary>
        private readonly List<KeyValuePair<GameObject, int>> pickUps = new List<KeyValuePair<GameObject, int>>();

        public void DropPickUp(PickUpDrop drop, Vector3 position)
        {
            // A null drop spawns nothing.
            if (drop == null)
                return;
            var pickUp = poolManager.GetFromPool(drop.PickUpPrefab, position, Quaternion.identity);
            pickUps.Add(new KeyValuePair<GameObject, int>(pickUp, drop.MoneyCount));
        }

        private void Update()
        {
            var target = playerManager.GetCurrentPlayerPosition() + Vector3.up;
            // Walking backwards keeps the remaining indexes valid while RemoveAt deletes entries.
            for (var i = pickUps.Count - 1; i >= 0; i--)
            {
                var pickUp = pickUps[i].Key.transform;
                // Example: speed 5 over a 0.02 s frame moves 0.1 units, and MoveTowards never
                // overshoots the target.
                pickUp.position = Vector3.MoveTowards(pickUp.position, target, FlySpeed * Time.deltaTime);
                if (Vector3.Distance(pickUp.position, target) > CollectDistance)
                    continue;

                var money = pickUps[i].Value;
                // The entry is removed before the object goes back to the pool, so the pooled
                // object is no longer moved here.
                pickUps.RemoveAt(i);
                poolManager.ReturnToPool(pickUp.gameObject);
                goodsManager.Money += money;
                soundManager.Play("PickUp/CollectCoin", target);
                foreach (var events in gameplayEvents)
                    events.MoneyCollected(money);
            }
        }
    }
}
