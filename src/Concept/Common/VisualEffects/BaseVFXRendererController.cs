using UnityEngine;

namespace Brarorix.Concept.Common.VisualEffects
{
    /// <summary>
    /// Drives the renderer of one effect instance (a particle system, a line...).
    /// </summary>
    public abstract class BaseVFXRendererController : MonoBehaviour
    {
        public abstract void Emit(VFXParameters p);

        public abstract void Play(VFXParameters p);

        public abstract void Stop();
    }
}
