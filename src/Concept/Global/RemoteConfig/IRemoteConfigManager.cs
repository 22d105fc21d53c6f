/*
 * Reads remote config parameters by name, as a double or as a boolean.
 */
using Brarorix.Injectro.Core;

namespace Brarorix.Concept.Global.RemoteConfig
{
    public interface IRemoteConfigManager : IBean
    {
        double GetDoubleValue(RemoteConfigParameterName name);
        bool GetBoolValue(RemoteConfigParameterName name);
    }
}
