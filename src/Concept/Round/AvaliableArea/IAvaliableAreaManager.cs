namespace Brarorix.Concept.Round.AvaliableArea
{
    using UnityEngine;
    using Injectro.Core;

    public interface IAvaliableAreaManager : IBean
    {
        void SetSphereArea(Vector3 position, float radius);

        /// <summary>
        /// The area becomes the sphere around the current point reaching the next one, which is
        /// marked.
        /// </summary>
        void RoutePointUpdated(Vector3 curPosition, Vector3 nextPosition);

        void SwapSphereAreaType(InvisibleWallType type);

        /// <summary>
        /// Hides the next point's effect and mark.
        /// </summary>
        void DisableTargetEffect();
    }
}
