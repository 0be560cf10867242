// Stand-in for Firebase analytics (Firebase.Analytics): turning collection on or off only logs.
using UnityEngine;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static void SetAnalyticsCollectionEnabled(bool enabled)
        {
            Debug.Log("Firebase: analytics collection " + (enabled ? "on" : "off"));
        }
    }
}
