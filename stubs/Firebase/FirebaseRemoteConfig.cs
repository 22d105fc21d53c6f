// Plain stand-in of the Firebase Unity SDK (Firebase.RemoteConfig): the static FirebaseRemoteConfig,
// ConfigValue, ConfigInfo, LastFetchStatus and FetchFailureReason. There is no server: a fetch
// brings back the defaults the game has set.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

namespace Firebase.RemoteConfig
{
    /// <summary>
    /// How the last fetch ended.
    /// </summary>
    public enum LastFetchStatus
    {
        Success,
        Failure,
        Pending
    }

    /// <summary>
    /// Why the last fetch failed; Invalid while no fetch has failed.
    /// </summary>
    public enum FetchFailureReason
    {
        Invalid,
        Throttled,
        Error
    }

    /// <summary>
    /// State of the last fetch.
    /// </summary>
    public class ConfigInfo
    {
        public LastFetchStatus LastFetchStatus { get; internal set; } = LastFetchStatus.Pending;

        public FetchFailureReason LastFetchFailureReason { get; internal set; } = FetchFailureReason.Invalid;

        /// <summary>
        /// Until when fetches are refused after a throttled one; the stand-in never throttles.
        /// </summary>
        public DateTime ThrottledEndTime { get; internal set; } = DateTime.MinValue;
    }

    /// <summary>
    /// One config value, kept as text and read as the type asked for. A key with no value reads
    /// as "", 0, 0.0 and false.
    /// </summary>
    public struct ConfigValue
    {
        private readonly string text;

        internal ConfigValue(string text)
        {
            this.text = text;
        }

        public string StringValue
        {
            get { return text ?? string.Empty; }
        }

        public long LongValue
        {
            get
            {
                var s = StringValue.Trim();
                if (s.Length == 0)
                    return 0;
                long l;
                if (long.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out l))
                    return l;
                double d;
                if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                    return (long)d;
                throw new FormatException("Remote config value \"" + s + "\" is not a number");
            }
        }

        public double DoubleValue
        {
            get
            {
                var s = StringValue.Trim();
                if (s.Length == 0)
                    return 0;
                double d;
                if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                    return d;
                throw new FormatException("Remote config value \"" + s + "\" is not a number");
            }
        }

        public bool BooleanValue
        {
            get
            {
                switch (StringValue.Trim().ToLowerInvariant())
                {
                    case "true":
                    case "1":
                    case "yes":
                    case "on":
                        return true;
                    case "":
                    case "false":
                    case "0":
                    case "no":
                    case "off":
                        return false;
                    default:
                        throw new FormatException("Remote config value \"" + StringValue + "\" is not a boolean");
                }
            }
        }
    }

    /// <summary>
    /// Remote Config. SetDefaults keeps the defaults; FetchAsync completes at once with
    /// LastFetchStatus.Success and holds a copy of the defaults as the fetched values;
    /// ActivateFetched makes the fetched values the active ones; GetValue reads the active value,
    /// else the default. Safe to call from any thread (fetch continuations run on the thread pool).
    /// </summary>
    public static class FirebaseRemoteConfig
    {
        private static readonly object Sync = new object();
        private static readonly ConfigInfo info = new ConfigInfo();
        private static Dictionary<string, string> defaults = new Dictionary<string, string>();
        private static Dictionary<string, string> fetched;
        private static Dictionary<string, string> active = new Dictionary<string, string>();

        public static ConfigInfo Info
        {
            get { return info; }
        }

        /// <summary>
        /// Replaces the defaults. Values are kept as text (numbers in the invariant culture,
        /// booleans as "true"/"false").
        /// </summary>
        public static void SetDefaults(IDictionary<string, object> defaultValues)
        {
            var copy = new Dictionary<string, string>();
            if (defaultValues != null)
                foreach (var pair in defaultValues)
                    copy[pair.Key] = ToText(pair.Value);
            lock (Sync)
                defaults = copy;
        }

        public static Task FetchAsync(TimeSpan cacheExpiration)
        {
            lock (Sync)
            {
                fetched = new Dictionary<string, string>(defaults);
                info.LastFetchStatus = LastFetchStatus.Success;
                info.LastFetchFailureReason = FetchFailureReason.Invalid;
            }
            UnityEngine.Debug.Log("Firebase Remote Config: fetched (no server: the defaults)");
            return Task.CompletedTask;
        }

        /// <summary>
        /// Makes the last fetched values active; false when there is nothing fetched to activate.
        /// </summary>
        public static bool ActivateFetched()
        {
            lock (Sync)
            {
                if (fetched == null)
                    return false;
                active = fetched;
                fetched = null;
                return true;
            }
        }

        public static ConfigValue GetValue(string key)
        {
            lock (Sync)
            {
                string text;
                if (key != null && (active.TryGetValue(key, out text) || defaults.TryGetValue(key, out text)))
                    return new ConfigValue(text);
                return new ConfigValue(string.Empty);
            }
        }

        private static string ToText(object value)
        {
            if (value == null)
                return string.Empty;
            if (value is bool b)
                return b ? "true" : "false";
            if (value is IFormattable f)
                return f.ToString(null, CultureInfo.InvariantCulture);
            return value.ToString();
        }
    }
}
