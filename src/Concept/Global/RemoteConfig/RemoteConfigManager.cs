/*
 * Builds a default value for each parameter in Awake and hands the keys and defaults to
 * FireBaseRemoteConfigLoader. When loading finishes, the loader reads the remote values into the
 * parameter dictionary and Loaded turns true. Until then, the getters return the defaults.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brarorix.Injectro.Core;
using UnityEngine;

namespace Brarorix.Concept.Global.RemoteConfig
{
    /// <summary>
    /// Serves the defaults until FireBaseRemoteConfigLoader has loaded the remote values, then those.
    /// </summary>
    [Singleton]
    public class RemoteConfigManager : MonoBehaviour, IRemoteConfigManager
    {
        private Dictionary<RemoteConfigParameterName, RemoteConfigParameter> parameters;

        public bool Loaded { get; private set; }

        private void Awake()
        {
            parameters = new Dictionary<RemoteConfigParameterName, RemoteConfigParameter>
            {
                [RemoteConfigParameterName.MobHealth] = new RemoteConfigParameter { Key = "mob_health_multiplier", ParameterType = RemoteConfigParameterType.Double, Value = 1.0 },
                [RemoteConfigParameterName.MobDamage] = new RemoteConfigParameter { Key = "mob_damage_multiplier", ParameterType = RemoteConfigParameterType.Double, Value = 1.0 },
                [RemoteConfigParameterName.IsAutoAttack] = new RemoteConfigParameter { Key = "is_auto_attack", ParameterType = RemoteConfigParameterType.Boolean, Value = true },
            };
            var loader = new FireBaseRemoteConfigLoader();
            loader.StartLoadRemoteConfig(parameters.Values.ToDictionary(p => p.Key, p => p.Value), () =>
            {
                // Passed by ref, so the loader may replace the whole dictionary that the getters
                // read.
                loader.ReadConfig(ref parameters);
                Loaded = true;
            });
        }

        public double GetDoubleValue(RemoteConfigParameterName name)
        {
            // The stored object is converted on every call. A name with no entry throws
            // KeyNotFoundException.
            return Convert.ToDouble(parameters[name].Value);
        }

        public bool GetBoolValue(RemoteConfigParameterName name)
        {
            return Convert.ToBoolean(parameters[name].Value);
        }
    }
}
