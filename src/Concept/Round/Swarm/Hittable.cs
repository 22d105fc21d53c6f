using UnityEngine;

namespace Brarorix.Concept.Round.Swarm
{
	/// <summary>
	/// A collider that shots and blasts can hit; the manager of its exact type takes the hit.
	/// </summary>
	public class Hittable : MonoBehaviour
	{
		[SerializeField] private HittableType hittableType;
		[SerializeField] private Collider hittableCollider;

		public HittableType HittableType
		{
			get { return hittableType; }
		}

		public Collider HittableCollider
		{
			get { return hittableCollider; }
		}
	}
}
