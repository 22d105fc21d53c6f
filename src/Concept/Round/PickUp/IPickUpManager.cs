using Brarorix.Injectro.Core;
using UnityEngine;

namespace Brarorix.Concept.Round.PickUp
{
    public interface IPickUpManager : IBean
    {
        /// <summary>
        /// Spawns the drop's pickup at the position; a null drop drops nothing.
        /// </summary>
        void DropPickUp(PickUpDrop drop, Vector3 position);
    }
}
