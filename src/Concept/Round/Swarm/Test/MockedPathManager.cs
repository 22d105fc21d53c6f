/*
 * Supplies path data for a minimal layout. The sector is the truncated x coordinate, and direction
 * and height come from EnemyTransform. When EnableNotWalkableSector is on, sector 1 becomes an
 * unwalkable sector placed at x 10.
 */
using System;
using System.Collections.Generic;
using Brarorix.Concept.Round.Path;
using Brarorix.Injectro.Core;
using UnityEngine;

namespace Brarorix.Concept.Round.Swarm.Test
{
	public class MockedPathManager : MonoBehaviour, IPathManager, IBean
	{
		public Transform EnemyTransform;
		public bool EnableNotWalkableSector;
		private readonly List<int> sectors = new List<int>();

		public int GetSector(Vector3 position)
		{
			// The cast truncates toward zero, so x -0.5 and 0.7 both give sector 0; every sector
			// queried here is remembered.
			var sector = (int)position.x;

			if (!sectors.Contains(sector))
			{
				sectors.Add(sector);
			}
			
			return sector;
		}

		public Vector3 GetDirection(Vector3 position)
		{
			return (EnemyTransform.position - position).normalized;
		}

		public float GetHeight(Vector3 position)
		{
			return EnemyTransform.position.y;
		}

		public int[] GetAroundSectors(int sectorIndex)
		{
			return new int[1];
		}

		/// <summary>
		/// Lists the sector itself, then every sector seen so far (which can repeat it), then 1
		/// when the flag is on.
		/// </summary>
		public void GetAroundSectorsNonAlloc(int sectorIndex, ref List<int> listToFill)
		{
			listToFill.Add(sectorIndex);
			listToFill.AddRange(sectors);
			if (EnableNotWalkableSector) {
				listToFill.Add(1);
			}
		}

		public bool IsSectorWalkable(int sectorId) {
			return !EnableNotWalkableSector || sectorId != 1;
		}

		public Vector3 GetSectorPosition(int sectorId)
		{
			if (sectorId == 1 && EnableNotWalkableSector)
			{
				return new Vector3(10, 0, 0);
			}

			return Vector3.zero;
		}

		public float GetSectorSize() {
			return 1.5f;
		}

        public bool DirectionsMapInited()
        {
            return true;
        }
    }
}
