/*
 * Supplies preference storage keys by putting the Prefix field in front of a key, and returns the
 * Postfix field unchanged when asked for the serialization postfix.
 */
using Brarorix.Injectro.Core;
using UnityEngine;

namespace Brarorix.Concept.Global.Preference
{
    [Singleton]
    public class SerializationKeyBuilder : MonoBehaviour, ISerializationKeyBuilder
    {
        public string Postfix = string.Empty;
        public string Prefix = string.Empty;

        public string GetSerializationPostfix()
        {
            return Postfix;
        }

        public string BuildKey(string key) => Prefix + key;
    }
}
