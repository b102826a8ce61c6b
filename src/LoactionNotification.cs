/*
 * Schedules iOS local notifications when the app goes to the background and cancels them all when
 * it returns to the foreground. It also sends a per-character push URL to a set of SDK managers
 * whenever character info arrives. isPause and isFocus hold the latest Unity pause and focus
 * callbacks, so scheduling runs only when the app is paused and unfocused, and cancelling only
 * when it is focused and unpaused. Scheduled times come from push configs: a daily clock time, a
 * fixed delay in hours, or an estimate of how long energy takes to refill. Notification_IOS wraps
 * the scheduling calls and skips them in the macOS editor.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LoactionNotification : Controller
{
	/// <summary>
	/// Last value from OnApplicationPause; OnApplicationFocus reads it to decide whether the app is
	/// really back in front.
	/// </summary>
	private bool isPause;
	private bool isFocus;
	/// <summary>
	/// Character ID the push URLs were last sent for; it starts at 0, so the first character info
	/// with a non-zero ID always goes through.
	/// </summary>
	private int oldCharID;

    /// <summary>
    /// The push URL is rebuilt each time a character info message arrives while this component is
    /// enabled.
    /// </summary>
    void OnEnable() {
        RegistListen(GameEvent.WebEvent.kMSGIDX_CHARACTER_INFO, OnHandleAndroidPushURLCallBack);
    }
	
	void OnDisable ()
    {
        UnRegistListen(GameEvent.WebEvent.kMSGIDX_CHARACTER_INFO, OnHandleAndroidPushURLCallBack);
	}
	
    //ios	
    public void GetNotificationDeviceToken (string deviceToken)
    {
        LogManager.Log("GetNotificationDeviceToken deviceToken = " + deviceToken);
        
        // An empty or null token is logged but never forwarded.
        if (!string.IsNullOrEmpty(deviceToken))
        {
            SendEvent(GameEvent.SysEvent.EVENT_SYS_IOS_INIT_PUSH, deviceToken);
        }
    }
	
    private object OnHandleAndroidPushURLCallBack(object arg)
    {
        initAndroidPushURL();
        return null;
    }
 
    public void initAndroidPushURL()
    {
        int charID = (int)DataUserManager.Singleton().GetUserInfo().ID;
        // Repeated character info for the same character sends nothing again; only a change of
        // character re-sends the URLs.
        if (charID == oldCharID) return ;

        oldCharID = charID;

        string realm_idx = DataUserManager.Singleton().GetUserInfo().realm_idx.ToString();
        // For character 1234 on realm 5 the suffix is "&charId=1234&serverRealmID=5", appended to
        // each configured PushURL.
        string africa = string.Format("&charId={0}&serverRealmID={1}", charID, realm_idx);


        // The same suffix goes to thirteen SDK managers, each with the PushURL of its own config
        // entry; the result of GetConfigInfoWithName is dereferenced without a check.
        SDK360Manager.Singleton().LocationNotification(DataConfigAppPlatform.Singleton().GetConfigInfoWithName("360").PushURL + africa);
        SDK4399Manager.Singleton().LocationNotification(DataConfigAppPlatform.Singleton().GetConfigInfoWithName("4399").PushURL + africa);
        SDKAmigoManager.Singleton().LocationNotification(DataConfigAppPlatform.Singleton().GetConfigInfoWithName("Amigo").PushURL + africa);
        SDKAnzhiManager.Singleton().LocationNotification(DataConfigAppPlatform.Singleton().GetConfigInfoWithName("Anzhi").PushURL + africa);
        SDKBaiduNetManager.Singleton().LocationNotification(DataConfigAppPlatform.Singleton().GetConfigInfoWithName("BaiduNet").PushURL + africa);
        SDKCoolpadManager.Singleton().LocationNotification(DataConfigAppPlatform.Singleton().GetConfigInfoWithName("Coolpad").PushURL + africa);
        SDKHuaweiManager.Singleton().LocationNotification(DataConfigAppPlatform.Singleton().GetConfigInfoWithName("HW").PushURL + africa);
        SDKLenovoManager.Singleton().LocationNotification(DataConfigAppPlatform.Singleton().GetConfigInfoWithName("Lenovo").PushURL + africa);
        SDKXiaomiManager.Singleton().LocationNotification(DataConfigAppPlatform.Singleton().GetConfigInfoWithName("Xiaomi").PushURL + africa);
        SDKUCManager.Singleton().LocationNotification(DataConfigAppPlatform.Singleton().GetConfigInfoWithName("UC").PushURL + africa);
        SDKVivoManager.Singleton().LocationNotification(DataConfigAppPlatform.Singleton().GetConfigInfoWithName("Vivo").PushURL + africa);
        SDKWDJManager.Singleton().LocationNotification(DataConfigAppPlatform.Singleton().GetConfigInfoWithName("WDJ").PushURL + africa);
        SDKBelravelManager.Singleton().LocationNotification(DataConfigAppPlatform.Singleton().GetConfigInfoWithName("Belravel").PushURL + africa);
       
	}

    
	/// <summary>
	/// Fires for both pause and resume; scheduling happens only on a pause that arrives while focus
	/// is already lost.
	/// </summary>
	void OnApplicationPause(bool pauseStatus)
	{
		isPause=pauseStatus;
		if(!isFocus&&isPause)
		{
			OnAppEnterBackground();
		}
	}
	
	void OnApplicationFocus(bool focusStatus)
	{
		isFocus=focusStatus;
		if(isFocus&&!isPause)
		{
			OnAppEnterForeground();
		}
	}
	
	/// <summary>
	/// Walks every push config, schedules timed and delayed notifications, then schedules at most
	/// one energy notification from the collected type-2 texts.
	/// </summary>
	private void OnAppEnterBackground()
	{
		List<string> ListEnergyStr=new List<string>();
		
		int pushcount = DataConfigPush.Singleton().GetPushCount();
		
		// Push configs are fetched by IDs 1 through pushcount inclusive, so IDs must be contiguous
		// from 1.
		for(int i = 1; i <= pushcount; i++)
		{
			DataConfigPushInfo push = DataConfigPush.Singleton().GetPushConfigInfo((uint)i);
			uint type = push.Type;
			string body = push.Text;
			string key = string.Empty;
			int seconds = 0;
			switch (type)
			{
				case 1:
					key = "Timing_Notification" + i;
					// For Time 1230 (20:30) at 19:00 this gives 5401 seconds; at 21:00 it rolls to
					// tomorrow and gives 84601.
					seconds = LoactionNotification.GetTimeInterval((int)push.Time);
					break;
				case 2:
					// Energy texts are only collected here; their delay depends on current energy
					// and is worked out after the loop.
					key = "Energy_Notification";
					ListEnergyStr.Add(push.Text);
					break;
				case 3:
					key = "Delayedg_Notification" + i;
					// Time is in hours plus one minute, so Time 24 gives 86460 seconds, and Time 0
					// gives 60, which the check below drops.
					seconds = (int)push.Time * 3600 + 60;
					break;
				default:
					break;
			}
			LogManager.Log(key + ";" + push.Text);
			// Unknown types keep seconds at 0 and type 2 is handled later, so neither schedules
			// here; any delay of 60 seconds or less is dropped.
			if (Application.platform == RuntimePlatform.IPhonePlayer && type != 2 && seconds > 60)
					Notification_IOS.sendIOSLocationNotification(push.Text, key, seconds);
		}
		
		//energy
		if(ListEnergyStr.Count>0)
		{
			LogManager.Log("EnergyRecovery:" + DataConfigGame.EnergyBuying + "; PhysicalCount:" + DataUserManager.Singleton().GetUserInfo().PhysicalCount);
			// Only a gap above 4 schedules anything; for example EnergyRecoveryTime 300 and a gap
			// of 10 give 300*10+120 = 3120 seconds.
			int bushuliang=(int)DataConfigGame.EnergyBuying-(int)DataUserManager.Singleton().GetUserInfo().PhysicalCount;
			if(bushuliang>4)
			{
				int cishijian=(int)DataConfigGame.EnergyRecoveryTime;
				int TimeEnergy=cishijian*bushuliang+120;
				// Range with int arguments excludes the upper bound, so one of the collected
				// energy texts is picked at random.
				int random=UnityEngine.Random.Range(0,ListEnergyStr.Count);
				if (Application.platform == RuntimePlatform.IPhonePlayer && TimeEnergy > 60)
					Notification_IOS.sendIOSLocationNotification(ListEnergyStr[random], "Energy_Notification", TimeEnergy);
			}	
		}
	}
	
	/// <summary>
	/// Treats time as minutes after midnight and returns seconds until the next such clock time,
	/// plus one; time/60 above 23 makes the DateTime constructor throw.
	/// </summary>
	public static int GetTimeInterval(int time)
	{
		DateTime now = DateTime.Now;
		int year = now.Year;
		int month = now.Month;
		int day = now.Day;
		int hour = now.Hour;
		int minute = now.Minute;
		int hour1 = time / 60;
		int minute1 = time % 60;
		DateTime arrive = new DateTime(year, month, day, hour1, minute1, 0);
		// A target earlier today moves to tomorrow; the same minute stays today, so a few seconds
		// have already passed.
		if (hour > hour1 || (hour == hour1 && minute > minute1))
			arrive = arrive.AddDays(1);
		// Duration makes the span positive, so within the same minute the result is at most 60,
		// which callers drop by requiring more than 60.
		TimeSpan ts = now.Subtract(arrive).Duration();
		int interval = (int)ts.TotalSeconds + 1;
		LogManager.Log("arrive=" + arrive + "now=" + now + "interval=" + interval + "time=" + time);
		return interval;
	}
	
	void OnAppEnterForeground()
	{
		// Cancels everything scheduled, including energy notifications, so each return to the
		// background schedules a fresh set.
		if (Application.platform == RuntimePlatform.IPhonePlayer)
			Notification_IOS.cancelAllIOSLocationNotification();
	}
	
	
	
}


/// <summary>
/// Static helpers over LocalNotifications; the send and cancel wrappers do nothing when running in
/// the macOS editor.
/// </summary>
public class Notification_IOS : MonoBehaviour 
{
	//新建气泡
    public static void createNotificationWithBody(string body, string key, int time)
    {
        LocalNotifications.Schedule(body, key, time);
    }

	//发送通知 
    public static void sendIOSLocationNotification(string body,string key,int time)
	{
		// A null key schedules nothing; an empty key passes this check.
		if(Application.platform != RuntimePlatform.OSXEditor && key != null)
		{
			createNotificationWithBody(body,key,time);
		}
	}
    
	//取消通知
    public static void cancelNotification(string key)
    {
        LocalNotifications.Cancel(key);
    }

	//取消某个通知
	public static void cancelIOSLocationNotification(string key)
	{
		if(Application.platform != RuntimePlatform.OSXEditor)
		{
			cancelNotification(key);
		}
	}
	
	//取消全部通知
    public static void cancelAllNotification()
    {
        LocalNotifications.CancelAll();
    }
	public static void cancelAllIOSLocationNotification()
	{
		if(Application.platform != RuntimePlatform.OSXEditor)
		{
			cancelAllNotification();
		}
	}
}
