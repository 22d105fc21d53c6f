using Brarorix.Injectro.Core;

namespace Brarorix.Concept.Global.Preference
{
    public interface IPreferenceManager : IBean
    {
        /// <summary>
        /// Returns defaultValue when nothing is stored under key.
        /// </summary>
        T LoadValue<T>(string key, T defaultValue);
        void SaveValue<T>(string key, T value);
        /// <summary>
        /// Writes every pending value at once.
        /// </summary>
        void EmergencySave();
    }
}
