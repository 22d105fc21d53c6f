using Brarorix.Concept.Common.Pool;
using UnityEngine;

namespace Brarorix.Concept.Common.VisualEffects
{
    /// <summary>
    /// One kind of effect, found by VFXManager through its Type. Init runs once, after injection;
    /// UpdateEffect runs each frame only when NeedUpdate is true. Its instances are pooled clones of
    /// prefab, driven through their BaseVFXRendererController.
    /// </summary>
    public abstract class BaseVFX : MonoBehaviour
    {
        [SerializeField] private string type;
        [SerializeField] protected GameObject prefab;

        protected IPoolManager poolManager;

        public string Type
        {
            get { return type; }
        }

        public virtual bool NeedUpdate
        {
            get { return false; }
        }

        public void Init(IPoolManager poolManager)
        {
            this.poolManager = poolManager;
        }

        public abstract void EmitEffect(VFXParameters parameters);

        public abstract void PlayEffect(VFXParameters parameters);

        public abstract void StopEffect(VFXParameters parameters);

        public virtual void UpdateEffect()
        {
        }

        protected static BaseVFXRendererController RendererOf(GameObject instance)
        {
            return instance.GetComponentInChildren<BaseVFXRendererController>(true);
        }
    }
}
