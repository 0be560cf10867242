// Stand-in for the Google Analytics plugin (global class GoogleAnalyticsV4): screens and events
// only log.
using UnityEngine;

public class GoogleAnalyticsV4
{
    private static readonly GoogleAnalyticsV4 instance = new GoogleAnalyticsV4();

    public string bundleIdentifier;

    public static GoogleAnalyticsV4 getInstance()
    {
        return instance;
    }

    public void LogScreen(string title)
    {
        Debug.Log("GoogleAnalytics: screen " + title);
    }

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        Debug.Log("GoogleAnalytics: event " + eventCategory + "/" + eventAction + "/" + eventLabel + " = " + value);
    }
}
