using System.Collections.Generic;
using Brarorix.Injectro.Core;
using UnityEngine;

namespace Brarorix.Concept.Round.Path
{
    /// <summary>
    /// A grid of square sectors over the location, with the directions toward the enemies' target.
    /// </summary>
    public interface IPathManager : IBean
    {
        /// <summary>
        /// False until the sectors and their directions are built.
        /// </summary>
        bool DirectionsMapInited();

        /// <summary>
        /// Negative outside the map.
        /// </summary>
        int GetSector(Vector3 position);

        /// <summary>
        /// Appends the neighbours of the sector, without the sector itself, to the list.
        /// </summary>
        void GetAroundSectorsNonAlloc(int sector, ref List<int> listToFill);

        bool IsSectorWalkable(int sector);
        Vector3 GetSectorPosition(int sector);
        float GetSectorSize();
        float GetHeight(Vector3 position);

        /// <summary>
        /// The direction to walk from the position toward the enemies' target.
        /// </summary>
        Vector3 GetDirection(Vector3 position);
    }
}
