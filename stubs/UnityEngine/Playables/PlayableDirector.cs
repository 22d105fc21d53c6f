// Part of the plain stand-in of the Unity engine: timeline playback (UnityEngine.Playables).
// The director plays nothing and keeps no time.
namespace UnityEngine.Playables
{
    public enum DirectorUpdateMode
    {
        GameTime = 1,
        Manual = 3,
    }

    public class PlayableDirector : Behaviour
    {
        public DirectorUpdateMode timeUpdateMode { get; set; } = DirectorUpdateMode.GameTime;
        public double initialTime { get; set; }

        /// <summary>Length of the timeline in seconds. Settable in the stand-in; 1 s unless set.</summary>
        public double duration { get; set; } = 1.0;

        public void Play()
        {
        }

        public void Stop()
        {
        }
    }
}
