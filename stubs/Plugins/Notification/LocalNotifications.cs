// Stand-in for the phone's local notification service (the native side of the client's Notification_IOS
// bridge): nothing pops up; each reminder scheduled or cancelled is kept and written to the log. On an iPhone it
// registers the app at start and hands it the device token, as the native app does.
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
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

    /// <summary>
    /// The app registered for notifications at start: the phone gives the app's object its device token
    /// (64 hex digits, from the device id) through GetNotificationDeviceToken.
    /// </summary>
    public static void RegisterApp(GameObject app)
    {
        string token = System.Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(SystemInfo.deviceUniqueIdentifier))).ToLowerInvariant();
        Debug.Log("[notification] device token " + token);
        app.SendMessage("GetNotificationDeviceToken", token, SendMessageOptions.DontRequireReceiver);
    }
}
