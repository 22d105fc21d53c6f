using UnityEngine;

namespace Brarorix.Concept.Round.Swarm
{
	/// <summary>
	/// What an enemy knows of a path sector. ID -1 means no sector.
	/// </summary>
	public class SectorInfo
	{
		public int ID = -1;
		public bool IsWalkable;
		public Vector3 Position;
		public float Radius;
		public float Height;
		public Vector3 Direction;
	}
}
