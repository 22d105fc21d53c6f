using UnityEngine;

namespace Brarorix.Concept.Common.VisualEffects
{
    /// <summary>
    /// A fresh instance at Position facing Direction for each call (a hit, an explosion); it goes
    /// back to the pool after lifeTime, so there is nothing to stop.
    /// </summary>
    public class DirectedVFX : BaseVFX
    {
        [SerializeField] private float lifeTime = 1f;

        public override void EmitEffect(VFXParameters parameters)
        {
            RendererOf(Place((SimpleDirectedVFXParameters)parameters)).Emit(parameters);
        }

        public override void PlayEffect(VFXParameters parameters)
        {
            RendererOf(Place((SimpleDirectedVFXParameters)parameters)).Play(parameters);
        }

        public override void StopEffect(VFXParameters parameters)
        {
        }

        private GameObject Place(SimpleDirectedVFXParameters directed)
        {
            var instance = poolManager.GetFromPool(prefab, directed.Position, Quaternion.LookRotation(directed.Direction));
            poolManager.ReturnToPoolWithDelay(instance, lifeTime);
            return instance;
        }
    }
}
