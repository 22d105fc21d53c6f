using System.Collections.Generic;
using Brarorix.Concept.Global.MobsData;
using UnityEngine;

namespace Brarorix.Concept.Round.Swarm
{
	/// <summary>
	/// One living enemy of the swarm: its model, stats and state.
	/// </summary>
	public class EnemyContainer
	{
		public int ID;
		public string EnemyType;
		public MobStats Stats;
		public GameObject InitedObject;
		public SwarmHittable[] HittableComponents;
		public EnemyAnimatorController AnimatorController;
		public BonesHelper BonesHelper;
		public Renderer[] Renderers;
		public float RenderersEnableTimer;

		public float CurrentHP;
		public float MaxHP;
		public float Damage;
		public bool IsDead;
		public EnemyState CurrentState;
		public float DeadAnimationLength;
		public float DieTime;
		public float LastAttackTime;
		public int MoveSoundId;
		public bool TargetInSight;

		/// <summary>
		/// Starts with ID -1: not registered in any sector yet.
		/// </summary>
		public SectorInfo CurrentSectorInfo = new SectorInfo();
		public List<SectorInfo> AroundSectorsInfo = new List<SectorInfo>();

		/// <summary>
		/// The avoidance direction last chosen and when.
		/// </summary>
		public Vector3 LastDirection;
		public float SetDirectionTime;

		public Vector3 Position
		{
			get { return InitedObject.transform.position; }
		}

		/// <summary>
		/// Breaks the tie when an obstacle is straight ahead: even ids turn left, odd ids right.
		/// </summary>
		public bool IsRightHander
		{
			get { return ID % 2 == 0; }
		}
	}
}
