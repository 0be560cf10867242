/*
 * Starts Firebase and Remote Config, registers the current values of the two ad limit fields as
 * defaults, then fetches remote values. The callback passed to Initialize is stored in a field and
 * runs once when the fetch continuation reaches the main thread, whatever the outcome. The limits
 * change only when the fetch status is Success.
 */
using Firebase.Extensions;
using Firebase.RemoteConfig;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

public class Config : DGSingleton<Config>
{
    /// <summary>
    /// The values set here become the Remote Config defaults in Initialize, and they stay in effect
    /// whenever no fetch succeeds.
    /// </summary>
    public int ADS_TIME_LIMIT = 180;
    public int ADS_LAUNCH_TIME_LIMIT = 180;

    System.Action onComplete;
    
    public void Initialize(System.Action onComplete)
    {
        Firebase.FirebaseApp.Create();
        Firebase.Analytics.FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);

        System.Collections.Generic.Dictionary<string, object> defaults = new System.Collections.Generic.Dictionary<string, object>();
        defaults.Add("ADS_TIME_LIMIT", ADS_TIME_LIMIT);
        defaults.Add("ADS_LAUNCH_TIME_LIMIT", ADS_LAUNCH_TIME_LIMIT);
        Firebase.RemoteConfig.FirebaseRemoteConfig.SetDefaults(defaults);

        FetchFirebaseConfig(onComplete);
    }

    public void FetchFirebaseConfig(Action onComplete = null)
    {
        this.onComplete = onComplete;

        // Values fetched less than 600 seconds ago may be served from cache instead of a new
        // request.
        Firebase.RemoteConfig.FirebaseRemoteConfig.FetchAsync(TimeSpan.FromSeconds(600)).ContinueWithOnMainThread(OnFetchComplete);
    }

    void OnFetchComplete(Task fetchTask)
    {
        if (fetchTask.IsCanceled)
        {
            Debug.Log("Fetch canceled.");
        }
        else if (fetchTask.IsFaulted)
        {
            Debug.Log("Fetch encountered an error.");
        }
        else if (fetchTask.IsCompleted)
        {
            Debug.Log("Fetch completed successfully!");
        }

        var info = FirebaseRemoteConfig.Info;

        switch (info.LastFetchStatus)
        {
            case LastFetchStatus.Success:

                Debug.Log(String.Format("Remote data loaded and ready (last fetch time {0}).", info.FetchTime));
                // Activation makes the fetched values visible to GetValue; without it the reads
                // below would still see the earlier or default values.
                bool isFetched = FirebaseRemoteConfig.ActivateFetched();

                Debug.Log("Is Fetched " + isFetched);

                ADS_TIME_LIMIT = (int)FirebaseRemoteConfig.GetValue("ADS_TIME_LIMIT").LongValue;
                ADS_LAUNCH_TIME_LIMIT = (int)FirebaseRemoteConfig.GetValue("ADS_LAUNCH_TIME_LIMIT").LongValue;

                break;
        }

        if (onComplete != null)
        {
            onComplete();
        }

        // Cleared after the call so the callback runs at most once per fetch and its reference is
        // released.
        onComplete = null;
    }
}
