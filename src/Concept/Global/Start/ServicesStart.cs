/*
 * Creates the init scene's global service objects: preferences, with its serialization key builder
 * added before the PreferenceManager, then localization, sound and remote config, each on its own
 * builder.Global object.
 */
using System.Linq;
using Brarorix.Concept.Global.Localization;
using Brarorix.Concept.Global.Preference;
using Brarorix.Concept.Global.RemoteConfig;
using Brarorix.Concept.Global.Sound;
using UnityEngine;

namespace Brarorix.Concept.Global.Start
{
    /// <summary>
    /// The objects and data of preferences, localization, sound and remote config.
    /// </summary>
    public static class ServicesStart
    {
        public static void BuildInit(SceneBuilder builder)
        {
            var preferences = builder.Global("Preferences");
            builder.Add<SerializationKeyBuilder>(preferences, keys => keys.Postfix = "SerializedKeys");
            builder.Add<PreferenceManager>(preferences);
            builder.Add<LocalizationManager>(builder.Global("Localization"));
            builder.Add<SoundManager>(builder.Global("Sound"), sound =>
                sound.Clips = SelectiveStringTagsContainer.SoundTypes.Select(type => new AudioClip { name = type }).ToArray());
            builder.Add<RemoteConfigManager>(builder.Global("RemoteConfig"));
        }
    }
}
