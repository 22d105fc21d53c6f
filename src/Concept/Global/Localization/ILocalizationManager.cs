using Brarorix.Injectro.Core;

namespace Brarorix.Concept.Global.Localization
{
    public interface ILocalizationManager : IBean
    {
        string Translate(string key);
        string[] Languages { get; }
        string CurrentLanguage { get; }
        /// <summary>
        /// Switches the language of later translations and keeps it in preferences.
        /// </summary>
        void SetLanguage(string language);
    }
}
