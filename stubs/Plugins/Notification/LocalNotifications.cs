// Stand-in for the phone's local notification service (the native side of the client's Notification_IOS
// bridge): nothing pops up; each reminder scheduled or cancelled is kept and written to the log.
using System.Collections.Generic;
using UnityEngine;

public static class LocalNotifications
{
    /// <summary>
    /// Reminders waiting, by key: the text and the seconds from scheduling to showing.
    /// </summary>
    public static readonly Dictionary<string, KeyValuePair<string, int>> Scheduled = new Dictionary<string, KeyValuePair<string, int>>();

    public static void Schedule(string body, string key, int seconds)
    {
        lock (Scheduled)
        {
            Scheduled[key] = new KeyValuePair<string, int>(body, seconds);
        }
        Debug.Log("[notification] scheduled " + key + " in " + seconds + " s: " + body);
    }

    public static void Cancel(string key)
    {
        lock (Scheduled)
        {
            Scheduled.Remove(key);
        }
        Debug.Log("[notification] cancelled " + key);
    }

    public static void CancelAll()
    {
        lock (Scheduled)
        {
            Scheduled.Clear();
        }
        Debug.Log("[notification] cancelled all");
    }
}
