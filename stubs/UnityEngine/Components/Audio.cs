// Part of the plain stand-in of the Unity engine: audio components. They keep their state and
// play nothing; a non-looping clip counts as playing for its length after Play.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        /// <summary>Length in seconds. Settable in the stand-in; 1 s unless set.</summary>
        public float length { get; set; } = 1f;
    }

    public class AudioSource : Behaviour
    {
        private bool playing;
        private float playStartTime;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;

        /// <summary>The clip of the last PlayOneShot call, for tests.</summary>
        public AudioClip lastOneShotClip { get; private set; }

        public bool isPlaying
        {
            get
            {
                if (!playing || clip == null) return false;
                if (loop || pitch == 0f) return true;
                return Time.time - playStartTime < clip.length / Mathf.Abs(pitch);
            }
        }

        public void Play()
        {
            if (clip == null) return;
            playing = true;
            playStartTime = Time.time;
        }

        public void Stop() { playing = false; }

        public void Pause() { playing = false; }

        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);

        public void PlayOneShot(AudioClip clip, float volumeScale) { lastOneShotClip = clip; }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }
}
