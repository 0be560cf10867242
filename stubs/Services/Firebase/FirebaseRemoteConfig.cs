// Stand-in for Firebase remote config (Firebase.RemoteConfig): the fetch ends at once with no
// remote values, so GetValue answers the defaults.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase.RemoteConfig
{
    public enum LastFetchStatus
    {
        Success
    }

    public class ConfigInfo
    {
        public LastFetchStatus LastFetchStatus => LastFetchStatus.Success;
        public DateTime FetchTime { get; internal set; }
    }

    public class ConfigValue
    {
        public long LongValue { get; internal set; }
    }

    public static class FirebaseRemoteConfig
    {
        private static IDictionary<string, object> defaults;

        public static ConfigInfo Info { get; } = new ConfigInfo();

        public static void SetDefaults(IDictionary<string, object> values)
        {
            defaults = values;
            Debug.Log("Firebase: remote config defaults set (" + values.Count + ")");
        }

        public static Task FetchAsync(TimeSpan cacheExpiration)
        {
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
            // A key missing from the defaults throws here, whereas Firebase answers a static zero
            // value for it.
            return new ConfigValue { LongValue = Convert.ToInt64(defaults[key]) };
        }
    }
}
