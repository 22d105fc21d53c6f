// Part of the plain stand-in of the Unity engine: a particle system that keeps its playing state
// and a particle count; it simulates and renders nothing.
namespace UnityEngine
{
    public enum ParticleSystemStopBehavior
    {
        StopEmittingAndClear = 0,
        StopEmitting = 1,
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        /// <summary>Particles emitted since the last Clear (they never die here).</summary>
        public int particleCount { get; private set; }

        public void Emit(int count)
        {
            if (count > 0) particleCount += count;
        }

        public void Play() => Play(true);

        public void Play(bool withChildren)
        {
            isPlaying = true;
        }

        public void Stop() => Stop(true, ParticleSystemStopBehavior.StopEmitting);

        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior = ParticleSystemStopBehavior.StopEmitting)
        {
            isPlaying = false;
            if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear) particleCount = 0;
        }
    }
}
