/*
 * Trigger that records each Hittable entering it once, in arrival order; nothing here ever removes
 * entries.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Brarorix.Concept.Round.Swarm.Test
{
	public class SwarmManagerSectorTrigger : MonoBehaviour
	{
		public readonly List<Hittable> EnteredEnemies = new List<Hittable>();
		
		private void OnTriggerEnter(Collider other)
		{
			var hittable = other.GetComponent<Hittable>();
			if (hittable && !EnteredEnemies.Contains(hittable))
			{
				EnteredEnemies.Add(hittable);
			}
		}
	}
}
