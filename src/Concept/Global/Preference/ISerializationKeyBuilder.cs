/*
 * Builds the storage key for a key, and the postfix that names the list of stored keys.
 */
using Brarorix.Injectro.Core;

namespace Brarorix.Concept.Global.Preference
{
    public interface ISerializationKeyBuilder : IBean
    {
        string BuildKey(string key);
        string GetSerializationPostfix();
    }
}
