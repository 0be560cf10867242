// Stand-in for the Android local notification plugin (global class AndroidLocalNotification):
// scheduling and cancelling are recorded and logged; nothing is shown.
using System.Collections.Generic;
using UnityEngine;

public static class AndroidLocalNotification
{
    public enum NotificationExecuteMode
    {
        Inexact,
        Exact,
        ExactAndAllowWhileIdle
    }

    /// <summary>Ids of the notifications scheduled and not cancelled.</summary>
    public static readonly List<int> Scheduled = new List<int>();

    public static void SendNotification(int id, long delay, string title, string message, Color bgColor, bool sound = true, bool vibrate = true, bool lights = true, string bigIcon = "", NotificationExecuteMode executeMode = NotificationExecuteMode.Inexact)
    {
        Scheduled.Add(id);
        Debug.Log("LocalNotification: #" + id + " in " + delay + " s: " + title + " - " + message);
    }

    public static void CancelAllNotifications()
    {
        Scheduled.Clear();
        Debug.Log("LocalNotification: all cancelled");
    }
}
