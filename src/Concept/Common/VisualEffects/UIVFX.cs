/*
 * Place looks up the target's instance, or fetches one from the pool when there is none or it was
 * destroyed, and parents it to the target while keeping local values. It sets the local position
 * on every call, so emit and play also move an instance that already exists. StopEffect drops the
 * target's entry before the delayed return, so a later play on that target takes a fresh instance
 * rather than the one fading out.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Brarorix.Concept.Common.VisualEffects
{
    /// <summary>
    /// One instance over each target RectTransform, at the Anchor point of the target's rect moved
    /// by ViewPosition. Stop stops it and returns it to the pool after lifeTime.
    /// </summary>
    public class UIVFX : BaseVFX
    {
        [SerializeField] private float lifeTime = 1f;

        private readonly Dictionary<RectTransform, GameObject> instances = new Dictionary<RectTransform, GameObject>();

        public override void EmitEffect(VFXParameters parameters)
        {
            RendererOf(Place((BaseUIVFXParameters)parameters)).Emit(parameters);
        }

        public override void PlayEffect(VFXParameters parameters)
        {
            RendererOf(Place((BaseUIVFXParameters)parameters)).Play(parameters);
        }

        public override void StopEffect(VFXParameters parameters)
        {
            var target = ((BaseUIVFXParameters)parameters).Target;
            GameObject instance;
            if (!instances.TryGetValue(target, out instance))
                return;

            instances.Remove(target);
            if (instance == null)
                return;

            RendererOf(instance).Stop();
            poolManager.ReturnToPoolWithDelay(instance, lifeTime);
        }

        private GameObject Place(BaseUIVFXParameters ui)
        {
            GameObject instance;
            if (!instances.TryGetValue(ui.Target, out instance) || instance == null)
            {
                instance = poolManager.GetFromPool(prefab);
                instance.transform.SetParent(ui.Target, false);
                instances[ui.Target] = instance;
            }

            var rect = ui.Target.rect;
            // Rect x and y are its lower-left corner in the target's local space. For a rect from
            // (-50, -20) sized 100 by 40, Anchor (0.5, 0.5) gives (0, 0) and Anchor (1, 1) gives
            // (50, 20), before ViewPosition is added.
            instance.transform.localPosition =
                new Vector3(rect.x + rect.width * ui.Anchor.x, rect.y + rect.height * ui.Anchor.y, 0f) + ui.ViewPosition;
            return instance;
        }
    }
}
