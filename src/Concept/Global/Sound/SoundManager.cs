using System.Collections.Generic;
using System.Linq;
using Brarorix.Injectro.Core;
using UnityEngine;

namespace Brarorix.Concept.Global.Sound
{
    /// <summary>
    /// Plays each sound through its own AudioSource at the position, and destroys it when it ends
    /// or is stopped by its id.
    /// </summary>
    [Singleton]
    public class SoundManager : MonoBehaviour, ISoundManager
    {
        /// <summary>
        /// One clip a sound type, named by the type.
        /// </summary>
        public AudioClip[] Clips = new AudioClip[0];

        private readonly Dictionary<int, AudioSource> sources = new Dictionary<int, AudioSource>();
        private int lastId;

        public int Play(string sound, Vector3 position, float volume = 1f)
        {
            var clip = Clips.FirstOrDefault(c => c.name == sound);
            if (clip == null)
            {
                Debug.LogWarning("No sound " + sound);
                return -1;
            }
            var source = new GameObject(sound).AddComponent<AudioSource>();
            source.transform.SetParent(transform, false);
            source.transform.position = position;
            source.clip = clip;
            source.volume = volume;
            source.Play();
            sources[++lastId] = source;
            return lastId;
        }

        public void Stop(int soundId)
        {
            AudioSource source;
            if (!sources.TryGetValue(soundId, out source))
                return;
            sources.Remove(soundId);
            source.Stop();
            Destroy(source.gameObject);
        }

        private void Update()
        {
            foreach (var id in sources.Where(s => !s.Value.isPlaying).Select(s => s.Key).ToList())
                Stop(id);
        }
    }
}
