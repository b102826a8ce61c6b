/*
 * Bridges Unity code to an Android Java object and turns that object's string callbacks into game
 * events. The SDKAnzhi, SDKBaidu and SDK4399 wrappers follow one pattern. The constructor stores
 * the Java class name and getter name in inherited fields. Each public method packs its arguments
 * into an object array, calls InvokeJavaMethod with a Java method name, and returns the negation
 * of the crushed flag. SDK4399JavaMsgReceiver has private one-string handlers that update the init
 * and login flags and send events through the base class. SDK4399Manager publishes itself through
 * a static accessor when Awake runs.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;

public class SDK4399 : PlatformSDK
{
    public SDK4399()
    {
        // These two values live in fields inherited from PlatformSDK, and nothing else in this
        // class sets them.
        mSDKClassName = "com.belravel.car.m4399.MainActivity4399";
        mSDKGetInstanceFuncName = "getInstance";
    }
    /// <summary>
    /// Sends the debug flag as the only argument. The method returns false only when
    /// InvokeJavaMethod left crushed set to true.
    /// </summary>
    public bool InitAutoUpdate(bool autoUpdateDebugMode)
    {
        bool crushed = false;

        object[] args = { autoUpdateDebugMode };
        InvokeJavaMethod(false, "initAutoUpdate", args, ref crushed);

        return !crushed;
    }
    public bool DoAutoUpdate()
    {
        bool crushed = false;
        InvokeJavaMethod(false, "doAutoUpdate", null, ref crushed);
        return !crushed;
    }
    public override bool InitSDK(SDKInitInfo initInfo)
    {
        // The array order is the order of the arguments passed to the Java initSDK call:
        // isDebugEnable first, gameKey last. Reordering the array reorders what the Java side
        // receives.
        SDK4399InitInfo t_Info = initInfo as SDK4399InitInfo;

        bool crushed = false;
        object[] args = { t_Info.isDebugEnable, t_Info.orientation, t_Info.popLogoStyle, t_Info.popWinPosition, t_Info.isSupportExcess, t_Info.gameKey };          
        UnityEngine.Debug.Log("init Sdk");
        InvokeJavaMethod(false, "initSDK", args, ref crushed);
        return !crushed;
    }

    public bool Quit(bool isLandScape)
    {
        bool crushed = false;
        InvokeJavaMethod(false, "quitGame", null, ref crushed);
        return !crushed;
    }

    public bool SwitchAccount()
    {
        bool crushed = false;
        InvokeJavaMethod(false, "switchAccount", null, ref crushed);
        return !crushed;
    }
    public override bool DoPay(SDKPayInfo payInfo)
    {
        SDK4399PayInfo info = payInfo as SDK4399PayInfo;
        // The arguments are sent in this fixed order: money, productName, mark, supportExcess,
        // hasSubject.
        object[] args = { info.money, info.productName, info.mark, info.supportExcess, info.hasSubject };

        bool crushed = false;

        InvokeJavaMethod(false, "pay", args, ref crushed);

        return !crushed;
    }
    public override bool Login(SDKLoginParams loginParams)
    {
        UnityEngine.Debug.Log("Login");
        bool crushed = false;
        InvokeJavaMethod(false, "login", null, ref crushed);
        return !crushed;
    }
    public override bool Logout(SDKLogoutParams logoutParams)
    {
        LogManager.Log(":Logout:");  

        bool crushed = false;
        InvokeJavaMethod(false, "logout", null, ref crushed);
        return !crushed;
    }

    public bool SelecteServer(string serverName)
    {
        bool crushed = false;
           
        object[] args = { serverName };
        InvokeJavaMethod(false, "selecteServer", args, ref crushed);
        return !crushed;
    }

    public bool RemoveCacheAccount(string cacheAccountName)
    {
        bool crushed = false;
        object[] args = { cacheAccountName };
        InvokeJavaMethod(false, "removeCacheAccount", args, ref crushed);
        return !crushed;
    }

}

/// <summary>
/// Keeps the init flag locally and the login flag in the inherited mLogined. Handlers parse '#'-,
/// '&amp;&amp;'- or plain-text payloads and pass the outcome on as events.
/// </summary>
public class SDK4399JavaMsgReceiver : PlatformReveiceBase
{
    private bool mSDKInited=false;

    public bool isSDKInited
    {
        get
        {
            return mSDKInited;
        }
    }

    /// <summary>
    /// Only a first '#' field of exactly "ok" marks the SDK as initialised, and any other first
    /// field clears the flag. In a logged-in payload such as "ok#is_login_true#c#p#u#n", the
    /// channel, phone, uin and username are fields 2 to 5.
    /// </summary>
    private void onSDKInitialized(string str)
    {
        string[] t_Args = str.Split('#');
        if(t_Args[0].Equals("ok"))
        {
            mSDKInited = true;
 
            if(t_Args[1].Equals("is_login_true"))
            {
                string channel = t_Args[2];
              
                string phone = t_Args[3];
                string uin = t_Args[4];
                string username = t_Args[5];
            }
            else if (t_Args[2].Equals("is_login_false"))
            {
            }
        }
        else
        {
            mSDKInited = false;
        }
        UnityEngine.Debug.Log(str);
    }

    /// <summary>
    /// RequsetLogout runs whatever the first field says, so every logout message sends the player
    /// back through the login check.
    /// </summary>
    private void onUserAccountLogout(string str)
    {
        string[] t_Args = str.Split('#');
        if (t_Args[0].Equals("logout"))
        {
            string channel = t_Args[1];
        }

        RequsetLogout();
    }
    /// <summary>
    /// As with a logout, any switch message ends in RequsetLogout. The "switch_account" tag only
    /// decides whether fields 1 and 2 are read.
    /// </summary>
    private void onSwitchUserAccount(string str)
    {
        string[] t_Args = str.Split('#');
        if (t_Args[0].Equals("switch_account"))
        {
            string gamingState = t_Args[1];
            string packInfoBean = t_Args[2];
        }

        RequsetLogout();
    }

    /// <summary>
    /// For "success#a#b", b is stored as UID_4399 and a as Token_key4399, and mLogined becomes
    /// true. Any other first field sets mLogined to false.
    /// </summary>
    private void onLogin(string str)
    {
        string[] t_Args = str.Split('#');
        if (t_Args[0].Equals("success"))
        {
            string channel = t_Args[1];
            string openId = t_Args[2];
            GlobalCacheValueManager.UID_4399 = t_Args[2];
            GlobalCacheValueManager.Token_key4399 = t_Args[1];
            mLogined = true;
        }
        else
        {
            mLogined = false;
        }
        UnityEngine.Debug.Log(str);

        // The result event goes out on both paths, so listeners hear about failures as well as
        // successes.
        base.SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_4399_LOGIN_RESULT, mLogined);
    }

    /// <summary>
    /// Whatever status text arrives, mLogined ends up false and RequsetLogout runs. The branches on
    /// the text change no state.
    /// </summary>
    private void onLogout(string str)
    {
        if (str.Equals("logout_success"))
        {
            
        }
        else if (str.Equals("logout_exception") || str.Equals("logout_failed_without_login"))
        {
            
        }
        mLogined = false;

        RequsetLogout();
    }

    /// <summary>
    /// The "UILogin4399" screen is shown only when the stored login type is PLT_4399. A logout
    /// message that arrives while another platform's login is active changes nothing on screen.
    /// </summary>
    protected override void RequsetLogout()
    {
        if (GlobalValueManager.GetLoginType() == (int)PluginLoginType.PLT_4399)
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UILogin4399"); 
        }
    }

    private void onQuitSDK(string str)
    {
    }
    private void onDownloading(string str)
    {
        // Splits on the whole "&&" separator, so "a&&b" yields "a", "b" and the value after the
        // tag sits at index 1.
        string[] t_Args = str.Split(new string[] { "&&" }, StringSplitOptions.None);
        if(t_Args[0].Equals("start"))
        {

        }
        else if(t_Args[0].Equals("downloading"))
        {
            // Convert.ToInt32 turns "downloading&&12" into 12. It throws FormatException if the
            // second field is not an integer.
            int speed = Convert.ToInt32(t_Args[1]);
        }
        else if(t_Args[0].Equals("finished"))
        {
            string path = t_Args[1];
        }
        else if(t_Args[0].Equals("error"))
        {
            if(t_Args[1].Equals("failed")||t_Args[1].Equals("net_error")||t_Args[1].Equals("delta_failed"))
            {
            }
        }
    }

    private void onDownloadUIButtonPress(string str)
    {
        if(str.Equals("upate_start"))
        {
           
        }
        else if(str.Equals("update_cancel") || str.Equals("update_restart") || str.Equals("update_download_error") 
                || str.Equals("update_space_no_enough"))
        {
        }
    }

    private void onCheckUpdate(string str)
    {
        if (str.Equals("check_update_yes"))
        {
          
        }
        else if (str.Equals("check_update_none") || str.Equals("check_update_net_error") || str.Equals("check_update_error"))
        {
        }
    }

    /// <summary>
    /// ACT_CARD_PAY_NOT_FINISHED is sent for every message, whatever the text says; the text itself
    /// is only logged.
    /// </summary>
    private void onPayFinished(string str)
    {
        UnityEngine.Debug.Log(str);
        SendEvent(GameEvent.SysEvent.ACT_CARD_PAY_NOT_FINISHED, null);
    }

}





/// <summary>
/// Awake stores each instance in a static field, so Singleton returns null until an instance has
/// awoken, and the last instance to wake replaces earlier ones.
/// </summary>
public class SDK4399Manager : Controller
{
    private static SDK4399Manager m_Interface;
    public static SDK4399Manager Singleton()
    {
        return m_Interface;
    }
	void Awake(){m_Interface=this;}

	void OnEnable(){}

	void OnDisable(){}

	void Start(){}

	public void InitSDK()
    {
    }
    
    public void Login()
    {
    }

    public void Logout()
    {
    }

    public void SetScreenOffTime(int SetScreenOffTime)
    {
    }
	
	
	object OnHandleLoginResult(object pSender)
    {
		return null;
	}

    public void DoPay(string UserID,string BillNO,string ItemName, uint ProductID, int Price, string NotifyURI)
    {
    }
    
    public void LocationNotification(string url)
    {
    }

    /// <summary>
    /// Sends the same pay-not-finished event that the receiver's onPayFinished sends.
    /// </summary>
    private void DelayFinishPay()
    {
        SendEvent(GameEvent.SysEvent.ACT_CARD_PAY_NOT_FINISHED, null);
    }

    public void InitVideoTape()
    {
    }
    public void ShowVideoTapeFloat()
    {
    }
    public void HideVideoTapeFloat()
    {
    }
}
