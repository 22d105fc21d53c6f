/*
 * Declares a serializer bean with untyped and generic Deserialize.
 */
using Brarorix.Injectro.Core;

namespace Brarorix.Concept.Global
{
    public interface IJSONSerializer : IBean
    {
        string Serialize(object obj);
        object Deserialize(string str);
        T Deserialize<T>(string str);
    }
}
