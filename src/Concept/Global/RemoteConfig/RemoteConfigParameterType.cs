/*
 * Value types a remote parameter can declare.
 */
namespace Brarorix.Concept.Global.RemoteConfig
{
    public enum RemoteConfigParameterType
    {
        String,
        Long,
        Double,
        Boolean
    }
}
