using Brarorix.Concept.Common.Pool;
using UnityEngine;

namespace Brarorix.Concept.Common.VisualEffects
{
    /// <summary>
    /// One kind of effect, found by VFXManager through its Type. Init runs once, after injection;
    /// UpdateEffect runs each frame only when NeedUpdate is true.
    /// </summary>
    public abstract class BaseVFX : MonoBehaviour
    {
        public abstract string Type { get; }

        public virtual bool NeedUpdate
        {
            get { return false; }
        }

        public abstract void Init(IPoolManager poolManager);

        public abstract void EmitEffect(VFXParameters parameters);

        public abstract void PlayEffect(VFXParameters parameters);

        public abstract void StopEffect(VFXParameters parameters);

        public virtual void UpdateEffect()
        {
        }
    }
}
