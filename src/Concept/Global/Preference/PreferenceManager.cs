/*
 * Serves values from an in-memory JSON cache, filling it from PlayerPrefs on first read, and
 * batches writes. SaveValue only updates the cache and marks the key pending, and Update flushes
 * pending keys after a delay. The stored-key list and PlayerPrefs.Save are written only when
 * nothing is left pending. EmergencySave flushes every pending key at once.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Brarorix.Injectro.Core;
using Newtonsoft.Json;
using UnityEngine;

namespace Brarorix.Concept.Global.Preference
{
    /// <summary>
    /// Keeps every value as JSON text in a cache; changed values are written to PlayerPrefs under
    /// BuildKey(key) a few seconds later, a few keys a frame, with the list of stored keys under
    /// BuildKey(GetSerializationPostfix()).
    /// </summary>
    [Singleton]
    public class PreferenceManager : MonoBehaviour, IPreferenceManager
    {
        private const float SaveDelay = 3f;
        private const int KeysPerFrame = 100;

        [Inject] private ISerializationKeyBuilder keyBuilder;

        private readonly Dictionary<string, string> cache = new Dictionary<string, string>();
        private readonly HashSet<string> pending = new HashSet<string>();
        private HashSet<string> storedKeys;
        private float saveTime = -1f;

        public T LoadValue<T>(string key, T defaultValue)
        {
            string json;
            if (!cache.TryGetValue(key, out json))
            {
                // A key that was never stored returns the default and is not cached, so the next
                // call reads PlayerPrefs again.
                json = PlayerPrefs.GetString(keyBuilder.BuildKey(key), null);
                if (json == null)
                    return defaultValue;
                cache[key] = json;
            }
            // A value saved as float and loaded as int is truncated.
            if (typeof(T) == typeof(int) && json.Contains("."))
                return (T)(object)(int)double.Parse(json, CultureInfo.InvariantCulture);
            // Any other type, and an int stored without a decimal point, is read by Json.NET. The
            // branch above turns "2.7" into 2 and "-2.7" into -2, because the cast truncates
            // toward zero.
            return JsonConvert.DeserializeObject<T>(json);
        }

        public void SaveValue<T>(string key, T value)
        {
            cache[key] = JsonConvert.SerializeObject(value);
            pending.Add(key);
            // Only the first save after a flush starts the 3-second timer. Later saves join the
            // same batch without pushing the timer back.
            if (saveTime < 0f)
                saveTime = Time.time + SaveDelay;
        }

        public void EmergencySave()
        {
            Write(pending.ToList());
        }

        private void Update()
        {
            if (saveTime >= 0f && Time.time >= saveTime)
                Write(pending.Take(KeysPerFrame).ToList());
        }

        private void Write(List<string> keys)
        {
            // The stored-key list is loaded once, defaulting to an empty JSON array, so keys
            // stored in earlier sessions stay in it.
            if (storedKeys == null)
                storedKeys = JsonConvert.DeserializeObject<HashSet<string>>(
                    PlayerPrefs.GetString(keyBuilder.BuildKey(keyBuilder.GetSerializationPostfix()), "[]"));
            foreach (var key in keys)
            {
                PlayerPrefs.SetString(keyBuilder.BuildKey(key), cache[key]);
                storedKeys.Add(key);
                pending.Remove(key);
            }
            // Keys saved while a batch is being written join pending. The list is written and
            // PlayerPrefs saved only once all of them are flushed. With nothing pending, as in an
            // EmergencySave with no changes, the list is written straight away.
            if (pending.Count > 0)
                return;
            PlayerPrefs.SetString(keyBuilder.BuildKey(keyBuilder.GetSerializationPostfix()), JsonConvert.SerializeObject(storedKeys));
            PlayerPrefs.Save();
            saveTime = -1f;
        }
    }
}
