using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Brarorix.Concept.Common.VisualEffects
{
    /// <summary>
    /// One instance under each parent (a muzzle, a bone), taken from the pool on first use and
    /// played, emitted and stopped there.
    /// </summary>
    public class ParentedVFX : BaseVFX
    {
        private readonly Dictionary<Transform, GameObject> instances = new Dictionary<Transform, GameObject>();

        public override void EmitEffect(VFXParameters parameters)
        {
            RendererOf(InstanceUnder(((ParentedVFXParameters)parameters).Parent)).Emit(parameters);
        }

        public override void PlayEffect(VFXParameters parameters)
        {
            RendererOf(InstanceUnder(((ParentedVFXParameters)parameters).Parent)).Play(parameters);
        }

        public override void StopEffect(VFXParameters parameters)
        {
            GameObject instance;
            if (instances.TryGetValue(((ParentedVFXParameters)parameters).Parent, out instance) && instance != null)
                RendererOf(instance).Stop();
        }

        private GameObject InstanceUnder(Transform parent)
        {
            GameObject instance;
            if (instances.TryGetValue(parent, out instance) && instance != null)
                return instance;

            // Parents of an unloaded scene are gone, and their instances with them.
            foreach (var gone in instances.Keys.Where(key => key == null).ToList())
                instances.Remove(gone);
            instance = poolManager.GetFromPool(prefab);
            instance.transform.SetParent(parent, false);
            instance.transform.localPosition = Vector3.zero;
            instance.transform.localRotation = Quaternion.identity;
            instances[parent] = instance;
            return instance;
        }
    }
}
