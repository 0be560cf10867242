// Stand-in for the Android local notification plugin (global class AndroidLocalNotification):
// scheduling and cancelling are logged; nothing is shown.
using UnityEngine;

public static class AndroidLocalNotification
{
    public enum NotificationExecuteMode
    {
        Inexact
    }

    public static void SendNotification(int id, long delay, string title, string message, Color bgColor, bool sound, bool vibrate, bool lights, string bigIcon, NotificationExecuteMode executeMode)
    {
        Debug.Log("LocalNotification: #" + id + " in " + delay + " s: " + title + " - " + message);
    }

    public static void CancelAllNotifications()
    {
        Debug.Log("LocalNotification: all cancelled");
    }
}
