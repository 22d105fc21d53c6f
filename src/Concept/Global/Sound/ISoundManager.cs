using Brarorix.Injectro.Core;
using UnityEngine;

namespace Brarorix.Concept.Global.Sound
{
    public interface ISoundManager : IBean
    {
        /// <summary>
        /// Plays the sound type (a SelectiveStringTagsContainer.SoundTypes tag) at position and
        /// returns the id that Stop takes.
        /// </summary>
        int Play(string sound, Vector3 position, float volume = 1f);
        void Stop(int soundId);
    }
}
