/*
 * Picks a language table once dependencies are injected and translates keys by looking them up in
 * it. The chosen language is saved through the preference manager and restored on the next start.
 */
using System.Collections.Generic;
using System.Linq;
using Brarorix.Concept.Global.KeysContainer;
using Brarorix.Concept.Global.Preference;
using Brarorix.Injectro.Core;
using UnityEngine;

namespace Brarorix.Concept.Global.Localization
{
    /// <summary>
    /// Translates through LocalizationTables in the current language (the first one until the
    /// player picks another); a missing key comes back as itself, with a warning.
    /// </summary>
    [Singleton]
    [PostResolveDependency(typeof(IPreferenceManager))]
    public class LocalizationManager : MonoBehaviour, ILocalizationManager, IPostResolved
    {
        [Inject] private IPreferenceManager preferenceManager;

        private Dictionary<string, string> table;

        public string[] Languages => LocalizationTables.Tables.Keys.ToArray();

        public string CurrentLanguage { get; private set; }

        public void PostResolved()
        {
            // A saved language that LocalizationTables no longer has falls back to the first one,
            // so table always holds a real table after this. Translate must not run before this
            // method.
            var language = preferenceManager.LoadValue(OptionsKeys.LanguageKey, Languages[0]);
            CurrentLanguage = LocalizationTables.Tables.ContainsKey(language) ? language : Languages[0];
            table = LocalizationTables.Tables[CurrentLanguage];
        }

        public string Translate(string key)
        {
            string text;
            if (key != null && table.TryGetValue(key, out text))
                return text;
            Debug.LogWarning("No translation of \"" + key + "\" in " + CurrentLanguage);
            return key;
        }

        public void SetLanguage(string language)
        {
            // An unknown language throws here, before the current language or the saved value
            // changes.
            table = LocalizationTables.Tables[language];
            CurrentLanguage = language;
            preferenceManager.SaveValue(OptionsKeys.LanguageKey, language);
        }
    }
}
