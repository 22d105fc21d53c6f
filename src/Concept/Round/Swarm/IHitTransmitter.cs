using UnityEngine;

namespace Brarorix.Concept.Round.Swarm
{
	/// <summary>
	/// Takes the hits on the hittables of one kind (enemies, the boss, environment objects).
	/// </summary>
	public interface IHitTransmitter
	{
		void TransmitHit(Hittable hittable, float damage, Vector3 hitPoint, bool silent = false);
	}
}
