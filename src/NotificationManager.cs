/*
 * Registers the device for OneSignal push notifications and reports the resulting OneSignal id to
 * the game server. RegisterForPushNotifications clears pending notifications and turns off sound
 * and vibration. Only when the network is reachable does it subscribe OnIdsAvailable, request
 * registration and send tags for login state, last cleared stage and, when available, the user id.
 * OnIdsAvailable posts the id, push token and device details to the server, and saves the id in
 * PlayerPrefs only when the reply reports status 0.
 */
using UnityEngine;
using Facebook.Unity;
using System.Collections.Generic;
using System;

public class NotificationManager : DGSingleton<NotificationManager>
{
    /// <summary>
    /// Created once, so repeated registrations pass the same delegate instance instead of building
    /// a new one on each call.
    /// </summary>
    static OneSignal.IdsAvailableCallback _cachedOnIdsAvailableCallback;

    public static void RegisterForPushNotifications()
    {
        OneSignal.ClearOneSignalNotifications();
        OneSignal.EnableSound(false);
        OneSignal.EnableVibrate(false);

        // When offline, only the local clear and sound and vibration settings take effect; nothing
        // here retries the registration later.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            if (_cachedOnIdsAvailableCallback == null)
            {
                _cachedOnIdsAvailableCallback = OnIdsAvailable;
            }

            OneSignal.IdsAvailable(_cachedOnIdsAvailableCallback);
            OneSignal.RegisterForPushNotifications();

            Dictionary<string, string> tags = new Dictionary<string, string>
            {
                { "FB_Logged_In", (FB.IsLoggedIn) ? "YES" : "NO" },
                { "LastLevel", DataController.Instance.GetLastClearedStage().ToString() }
            };

            // The UserId tag is added only once user data is loaded, so an early call sends only
            // the two other tags.
            if (Static.Instance.UserData != null)
            {
                tags.Add("UserId", Static.Instance.UserData.userId.ToString());
            }

            OneSignal.SendTags(tags);
        }
    }

    public static void OnIdsAvailable(string oneSignalId, string pushToken)
    {
        // If the id is empty or no user is loaded, no request is made and PlayerPrefs is left
        // unchanged.
        if (!string.IsNullOrEmpty(oneSignalId) && Static.Instance.UserData != null)
        {
            string url = string.Format("{0}{1}", Define.ServerUrl, "/user/register_remote_notification_token");

            JSONObject body = new JSONObject(JSONObject.Type.OBJECT);
            body.AddField("one_signal_id", oneSignalId);
            body.AddField("user_id", Static.Instance.UserData.userId);
            // Strips dashes and lowercases the identifier, so "AB-CD" becomes "abcd".
            body.AddField("device_id", SystemInfo.deviceUniqueIdentifier.Replace("-", string.Empty).ToLower());
            body.AddField("token", pushToken);
            body.AddField("bundle_id", Application.bundleIdentifier);
            body.AddField("device_os", SystemInfo.operatingSystem);

            WWWForm form = new WWWForm();
            // The JSON body is printed compactly, then Base64-encoded into a single "params" form
            // field.
            form.AddField("params", DGMisc.EncodeBase64(body.Print(false)));

            DGSingleton<DGWWW>.Instance.POST(url, form, delegate (WWW response)
            {
                if (response != null)
                {
                    JSONObject result = new JSONObject(response.text, -2, false, false);
                    if (result != null && result.HasField("result_packet") && result["result_packet"]["status"].n == 0)
                    {
                        // 성공만 기록한다.
                        PlayerPrefs.SetString("one_signal_id", oneSignalId);
                    }
                }
            }, 10f);
        }
    }
}
