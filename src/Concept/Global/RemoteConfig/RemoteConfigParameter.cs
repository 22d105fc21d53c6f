namespace Brarorix.Concept.Global.RemoteConfig
{
    /// <summary>
    /// One remote value: its key on the server, its type and its current value (a string, long,
    /// double or bool after FireBaseRemoteConfigLoader.ReadConfig).
    /// </summary>
    public class RemoteConfigParameter
    {
        public string Key;
        public RemoteConfigParameterType ParameterType;
        public object Value;
    }
}
