using Brarorix.Injectro.Core;
using UnityEngine;

namespace Brarorix.Concept.Round.Shoot
{
    public interface IShootManager : IBean
    {
        LayerMask GetShootLayerMask();
        float GetDamageMultiplier();

        /// <summary>
        /// Told when the current weapon changes; the next shot uses the new weapon's config.
        /// </summary>
        void WeaponChanged();
    }
}
