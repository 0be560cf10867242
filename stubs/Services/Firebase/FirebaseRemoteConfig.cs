// Stand-in for Firebase remote config (Firebase.RemoteConfig): the fetch ends at once with no
// remote values, so GetValue answers the defaults. Note: a continuation attached to the returned
// Task with ContinueWith runs on a pool thread, as with the real SDK.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase.RemoteConfig
{
    public enum LastFetchStatus
    {
        Success,
        Failure,
        Pending
    }

    public class ConfigInfo
    {
        public LastFetchStatus LastFetchStatus { get; internal set; } = LastFetchStatus.Pending;
        public DateTime FetchTime { get; internal set; }
    }

    public class ConfigValue
    {
        private readonly object value;

        internal ConfigValue(object value)
        {
            this.value = value;
        }

        public string StringValue => Convert.ToString(value ?? string.Empty, CultureInfo.InvariantCulture);
        public long LongValue => value == null ? 0 : Convert.ToInt64(value, CultureInfo.InvariantCulture);
        public double DoubleValue => value == null ? 0 : Convert.ToDouble(value, CultureInfo.InvariantCulture);
        public bool BooleanValue => value != null && Convert.ToBoolean(value, CultureInfo.InvariantCulture);
    }

    public static class FirebaseRemoteConfig
    {
        private static readonly Dictionary<string, object> defaults = new Dictionary<string, object>();

        public static ConfigInfo Info { get; } = new ConfigInfo();

        public static void SetDefaults(IDictionary<string, object> values)
        {
            foreach (KeyValuePair<string, object> pair in values)
            {
                defaults[pair.Key] = pair.Value;
            }
            Debug.Log("Firebase: remote config defaults set (" + values.Count + ")");
        }

        public static Task FetchAsync(TimeSpan cacheExpiration)
        {
            Info.LastFetchStatus = LastFetchStatus.Success;
            Info.FetchTime = DateTime.Now;
            Debug.Log("Firebase: remote config fetched, no remote values");
            return Task.CompletedTask;
        }

        public static bool ActivateFetched()
        {
            return false;
        }

        public static ConfigValue GetValue(string key)
        {
            defaults.TryGetValue(key, out object value);
            return new ConfigValue(value);
        }
    }
}
