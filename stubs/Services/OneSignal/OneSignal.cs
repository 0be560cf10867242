// Stand-in for the OneSignal push SDK (global class OneSignal): init, registration and tags are
// logged; IdsAvailable calls back with a made-up player id and push token.
using System.Collections.Generic;
using UnityEngine;

public class OneSignal
{
    public delegate void IdsAvailableCallback(string playerID, string pushToken);

    public enum OSInFocusDisplayOption
    {
        None,
        InAppAlert,
        Notification
    }

    public class UnityBuilder
    {
        public UnityBuilder InFocusDisplaying(OSInFocusDisplayOption display)
        {
            Debug.Log("OneSignal: in-focus display " + display);
            return this;
        }

        public UnityBuilder Settings(Dictionary<string, bool> settings)
        {
            foreach (KeyValuePair<string, bool> pair in settings)
            {
                Debug.Log("OneSignal: setting " + pair.Key + " = " + pair.Value);
            }
            return this;
        }

        public void EndInit()
        {
            Debug.Log("OneSignal: initialized");
        }
    }

    public static UnityBuilder StartInit(string appId, string googleProjectNumber)
    {
        Debug.Log("OneSignal: init started");
        return new UnityBuilder();
    }

    public static void ClearOneSignalNotifications()
    {
        Debug.Log("OneSignal: notifications cleared");
    }

    public static void EnableSound(bool enable)
    {
        Debug.Log("OneSignal: sound " + (enable ? "on" : "off"));
    }

    public static void EnableVibrate(bool enable)
    {
        Debug.Log("OneSignal: vibrate " + (enable ? "on" : "off"));
    }

    public static void IdsAvailable(IdsAvailableCallback callback)
    {
        Debug.Log("OneSignal: ids available");
        // Calls back at once, before IdsAvailable returns, with fixed ids; the real SDK calls back
        // later with the device's own player id and push token.
        callback("os-player-1", "os-token-1");
    }

    public static void RegisterForPushNotifications()
    {
        Debug.Log("OneSignal: registered for push notifications");
    }

    public static void SendTags(Dictionary<string, string> tags)
    {
        foreach (KeyValuePair<string, string> pair in tags)
        {
            Debug.Log("OneSignal: tag " + pair.Key + " = " + pair.Value);
        }
    }
}
