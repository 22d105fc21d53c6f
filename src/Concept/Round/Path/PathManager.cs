using System.Collections.Generic;
using Brarorix.Concept.Round.Player;
using Brarorix.Injectro.Core;
using UnityEngine;

namespace Brarorix.Concept.Round.Path
{
    /// <summary>
    /// The location's grid of square sectors: Columns by Rows sectors of SectorSize from Origin
    /// (the corner of lowest x and z, at the floor's height). A sector that an obstacle collider
    /// (ObstaclesMask) reaches is blocked. Each walkable sector leads to the next one on a shortest
    /// way to the sector of the enemies' target, the player.
    /// </summary>
    [Singleton]
    public class PathManager : MonoBehaviour, IPathManager
    {
        public Vector3 Origin;
        public int Columns = 10;
        public int Rows = 10;
        public float SectorSize = 2f;
        public LayerMask ObstaclesMask;

        [Inject] private IPlayerManager playerManager;

        private bool[] walkable;
        /// <summary>
        /// The next sector toward the target's sector; -1 where there is no way.
        /// </summary>
        private int[] nextSectors;
        private int targetSector = -1;
        private readonly List<int> aroundCache = new List<int>();

        /// <summary>
        /// In Start, once the location's colliders are active.
        /// </summary>
        private void Start()
        {
            walkable = new bool[Columns * Rows];
            for (var sector = 0; sector < walkable.Length; sector++)
                walkable[sector] = Physics.OverlapSphere(GetSectorPosition(sector) + Vector3.up,
                    SectorSize * 0.45f, ObstaclesMask).Length == 0;
        }

        private void FixedUpdate()
        {
            var sector = GetSector(playerManager.GetCurrentPlayerPosition());
            if (sector >= 0 && sector != targetSector)
                BuildDirections(sector);
        }

        /// <summary>
        /// A breadth-first walk from the target's sector over the walkable sectors.
        /// </summary>
        private void BuildDirections(int target)
        {
            targetSector = target;
            nextSectors = new int[walkable.Length];
            for (var i = 0; i < nextSectors.Length; i++)
                nextSectors[i] = -1;
            nextSectors[target] = target;
            var queue = new Queue<int>();
            queue.Enqueue(target);
            while (queue.Count > 0)
            {
                var sector = queue.Dequeue();
                aroundCache.Clear();
                var around = aroundCache;
                GetAroundSectorsNonAlloc(sector, ref around);
                foreach (var next in around)
                {
                    if (!walkable[next] || nextSectors[next] != -1)
                        continue;
                    nextSectors[next] = sector;
                    queue.Enqueue(next);
                }
            }
        }

        public bool DirectionsMapInited()
        {
            return nextSectors != null;
        }

        public int GetSector(Vector3 position)
        {
            var x = Mathf.FloorToInt((position.x - Origin.x) / SectorSize);
            var z = Mathf.FloorToInt((position.z - Origin.z) / SectorSize);
            return x < 0 || z < 0 || x >= Columns || z >= Rows ? -1 : z * Columns + x;
        }

        public void GetAroundSectorsNonAlloc(int sector, ref List<int> listToFill)
        {
            int x = sector % Columns, z = sector / Columns;
            for (var dz = -1; dz <= 1; dz++)
            for (var dx = -1; dx <= 1; dx++)
            {
                if ((dx != 0 || dz != 0) && x + dx >= 0 && x + dx < Columns && z + dz >= 0 && z + dz < Rows)
                    listToFill.Add((z + dz) * Columns + x + dx);
            }
        }

        public bool IsSectorWalkable(int sector)
        {
            return walkable[sector];
        }

        public Vector3 GetSectorPosition(int sector)
        {
            return Origin + new Vector3((sector % Columns + 0.5f) * SectorSize, 0f, (sector / Columns + 0.5f) * SectorSize);
        }

        public float GetSectorSize()
        {
            return SectorSize;
        }

        /// <summary>
        /// The location's floor is flat.
        /// </summary>
        public float GetHeight(Vector3 position)
        {
            return Origin.y;
        }

        /// <summary>
        /// Toward the centre of the next sector on the way; straight at the target from its own
        /// sector, outside the map or where there is no way.
        /// </summary>
        public Vector3 GetDirection(Vector3 position)
        {
            var sector = GetSector(position);
            var next = sector < 0 || nextSectors == null ? -1 : nextSectors[sector];
            var direction = (next < 0 || next == sector ? playerManager.GetCurrentPlayerPosition() : GetSectorPosition(next)) - position;
            direction.y = 0f;
            return direction.normalized;
        }
    }
}
