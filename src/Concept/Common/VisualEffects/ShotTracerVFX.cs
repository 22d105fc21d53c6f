/*
 * Keeps at most one pooled tracer at a time. Every emit reuses it, moving and stretching it onto
 * the shot and pushing back its return time. UpdateEffect gives it back to the pool once that time
 * has passed, so the next emit fetches a new one.
 */
using UnityEngine;

namespace Brarorix.Concept.Common.VisualEffects
{
    /// <summary>
    /// One tracer instance in world space: each emit moves it onto the shot and emits; it goes back
    /// to the pool lifeTime after the last emit.
    /// </summary>
    public class ShotTracerVFX : BaseVFX
    {
        [SerializeField] private float lifeTime = 1f;

        private GameObject instance;
        private float returnTime;

        public override bool NeedUpdate
        {
            get { return true; }
        }

        public override void EmitEffect(VFXParameters parameters)
        {
            var tracer = (ShotTracerVFXParameters)parameters;
            if (instance == null)
            {
                instance = poolManager.GetFromPool(prefab);
                instance.transform.SetParent(null);
            }

            instance.transform.position = tracer.position;
            instance.transform.rotation = Quaternion.LookRotation(tracer.direction);
            // LookRotation points the local z axis along direction, so scaling z by length
            // stretches the prefab over the shot; a length of 12 gives a z scale of 12.
            instance.transform.localScale = new Vector3(1f, 1f, tracer.length);
            RendererOf(instance).Emit(tracer);
            returnTime = Time.time + lifeTime;
        }

        public override void PlayEffect(VFXParameters parameters)
        {
            EmitEffect(parameters);
        }

        public override void StopEffect(VFXParameters parameters)
        {
            if (instance != null)
                RendererOf(instance).Stop();
        }

        public override void UpdateEffect()
        {
            if (instance == null || Time.time < returnTime)
                return;

            poolManager.ReturnToPool(instance);
            instance = null;
        }
    }
}
