// Part of the plain stand-in of the Unity engine: timeline playback (UnityEngine.Playables).
// The director plays nothing; while playing on game time its time follows Time.time.
using System;

namespace UnityEngine.Playables
{
    public enum PlayState
    {
        Paused = 0,
        Playing = 1,
    }

    public enum DirectorUpdateMode
    {
        GameTime = 1,
        Manual = 3,
    }

    public enum DirectorWrapMode
    {
        Hold = 0,
        Loop = 1,
    }

    public class PlayableDirector : Behaviour
    {
        private PlayState m_State = PlayState.Paused;
        private bool m_Rewound = true;   // stopped or never played: the next Play starts at initialTime
        private double m_Time;
        private float m_ClockStart;

        public DirectorUpdateMode timeUpdateMode { get; set; } = DirectorUpdateMode.GameTime;
        public DirectorWrapMode extrapolationMode { get; set; } = DirectorWrapMode.Hold;
        public double initialTime { get; set; }

        /// <summary>Length of the timeline in seconds. Settable in the stand-in; 1 s unless set.</summary>
        public double duration { get; set; } = 1.0;

        public event Action<PlayableDirector> played;
        public event Action<PlayableDirector> stopped;

        /// <summary>Starts playing: from initialTime after Stop (or the first time), else where it was paused.</summary>
        public void Play()
        {
            Advance();
            if (m_State == PlayState.Playing) return;
            if (m_Rewound) m_Time = initialTime;
            m_Rewound = false;
            m_State = PlayState.Playing;
            m_ClockStart = Time.time;
            played?.Invoke(this);
        }

        public void Stop()
        {
            bool wasPlaying = m_State == PlayState.Playing;
            m_State = PlayState.Paused;
            m_Rewound = true;
            if (wasPlaying) stopped?.Invoke(this);
        }

        private void Advance()
        {
            if (m_State != PlayState.Playing || timeUpdateMode == DirectorUpdateMode.Manual) return;
            float now = Time.time;
            m_Time += now - m_ClockStart;
            m_ClockStart = now;
            if (m_Time < duration) return;
            switch (extrapolationMode)
            {
                case DirectorWrapMode.Loop:
                    m_Time = duration > 0 ? m_Time % duration : 0;
                    break;
                case DirectorWrapMode.Hold:
                    m_Time = duration;
                    break;
                default:
                    Stop();
                    break;
            }
        }
    }
}
