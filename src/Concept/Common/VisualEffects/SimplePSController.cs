using UnityEngine;

namespace Brarorix.Concept.Common.VisualEffects
{
    /// <summary>
    /// Drives a single ParticleSystem; the VFXParameters argument is ignored by Emit and
    /// Play.
    /// </summary>
    public class SimplePSController : BaseVFXRendererController
    {
        [SerializeField]
        private ParticleSystem ParticleSystem;

        /// <summary>
        /// Emits exactly one particle per call regardless of parameters.
        /// </summary>
        public override void Emit(VFXParameters p)
        {
            ParticleSystem.Emit(1);
        }

        public override void Play(VFXParameters p)
        {
            ParticleSystem.Play();
        }

        public override void Stop()
        {
            ParticleSystem.Stop();
        }
    }
}
