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
    }
}
