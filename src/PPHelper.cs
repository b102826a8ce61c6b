/*
 * A Unity controller that connects the game to the PPHelperSDK_iOS calls and turns that SDK's
 * notifications into game events. Awake stores the instance for Singleton. Init and Quit call the
 * SDK only when running as an iPhone player; the Android branches are empty. The U3D_pp methods
 * have no callers in this code; they log each notification, and the login, logout and payment ones
 * also send game events. Two helpers append timestamped records to text files under the PPHelper
 * download path.
 */
using UnityEngine;
using System;
using System.IO;

public class PPHelper : Controller
{
    private static PPHelper m_Instance;

    /// <summary>
    /// Init takes its own appId and appKey arguments and does not read these fields.
    /// </summary>
    public int        AppId;
    public string   AppKey;
    
    public PPHelper()
    {
    }

    public static PPHelper Singleton()
    {
        return m_Instance;
    }
    
    void Awake()
    {
        m_Instance = this;
    }
    
    /// <summary>
    /// On any platform other than iPhone player, such as the editor, nothing is configured. The SDK
    /// is initialised before its orientation and logging options are set.
    /// </summary>
    public void Init(int appId, string appKey, string gameObject)
    {

        if(Application.platform == RuntimePlatform.IPhonePlayer)
        {
            //设置初始化
            PPHelperSDK_iOS.initSDK(appId, appKey , gameObject);

            //设置横竖屏
            PPHelperSDK_iOS.setOrientationMaskType(0);
            
            //设置关闭NSLog打印
            PPHelperSDK_iOS.setIsOpenNSlogData(false);
        }
        else if(Application.platform == RuntimePlatform.Android)
        {
        }
    }

    public void Start()
    {

    }

    //登陆方法
    public void Login()
    {
    }

    //退出方法
    public void Quit()
    {
        if(Application.platform == RuntimePlatform.IPhonePlayer)
        {
            PPHelperSDK_iOS.logout();
        }
        else if(Application.platform == RuntimePlatform.Android)
        {
        }
    }
    
    public void Pay(int price, string billNo, string billTitle, string roleId, int zoneId)
    {
    }

    //计费中心方法
    public void SDKCenter()
    {
    }

    public int LoginState()
    {
            return 0;
    }

	//DLL加载完毕
	void U3D_ppDylibLoadSucceedCallBack()
	{
		LogManager.Log("U3D_ppDylibLoadSucceedCallBack");
	}
	
	//登陆成功回调
	void U3D_ppLoginSuccessCallBack(string paramNoti)
	{
		LogManager.Log("U3D_ppLoginSuccessCallBack");

		// Reports token verification as true before the token is cached, without checking the
		// token in this method.
		PPHelperSDK_iOS.tokenVerifyCallBack(true);

        //token
        GlobalCacheValueManager.PPToken_Key = paramNoti;
		base.SendEvent(GameEvent.SysEvent.kMSGIDX_REQ_LOGIN_PP_SUCCESS);
        
	}
	
	//注销成功，通知游戏关闭该用户登陆信息，转去登陆界面
	void U3D_ppLogOffCallBack()
	{
		LogManager.Log("U3D_ppLogOffCallBack");
		// Switches to the PP login UI before sending the logout event.
		base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UILoginPPHelper");
		base.SendEvent(GameEvent.SysEvent.kMSGIDX_REQ_LOGOUT_PP);
	}
	
	//支付结果回调
	/*
	 无论成功与否，都会发送通知消息
	 成功发送payResultSuccess,支付成功码，0
	 支付失败发送payResultFail,支付返回码
	 支付返回码说明:
	 0     成功         充值成功
	 1     失败         充值失败
	 2     失败         您没有选择服务器
	 3     失败         充值异常请重试
	 4     失败         订单异常
	 5     失败         已取消
	 6     异常         通知回调
	 */
	
	void U3D_ppPayResultCallBack(string paramNoti)
	{
        // int.Parse throws a FormatException on a non-numeric string. Only 0 counts as success;
        // every other code, such as 5 for cancelled, sends the not-finished event.
        int result = int.Parse(paramNoti);
        if (result == 0) {

            LogManager.Log("U3D_ppPayResultCallBack - pay success paramNoti="+paramNoti);

            base.SendEvent(GameEvent.SysEvent.kMSGIDX_REQ_PAY_SUCCESS);

        }else{

            LogManager.Log("U3D_ppPayResultCallBack - pay failer paramNoti="+paramNoti);

            base.SendEvent(GameEvent.SysEvent.ACT_CARD_PAY_NOT_FINISHED);

        }
		
	}
	
	//开启计费中心视图回调(计费中心:绿色面板)
	void U3D_ppCenterDidShowCallBack()
	{
		LogManager.Log("U3D_ppCenterDidShowCallBack");
	}
	
	//关闭计费中心视图回调
	void U3D_ppCenterDidCloseCallBack()
	{
		LogManager.Log("U3D_ppCenterDidCloseCallBack");
        // Closing the center sends the same not-finished event that a failed payment sends,
        // whatever the payment result was.
        base.SendEvent(GameEvent.SysEvent.ACT_CARD_PAY_NOT_FINISHED, null);
	}
	
	
	/// <summary>
	/// Creates the file if it does not exist, then appends one time-only stamp and the record.
	/// WriteLine after the extra "\n" leaves a blank line after each entry.
	/// </summary>
	void RecordCallbackLog(string record){
		string recordPath = FileUtils.GetDownloadedFilePath("PPHelper") + "/callBackPath.txt";
		FileInfo t = new FileInfo(recordPath);
		
		if (!t.Exists){
			t.Create().Close();
		}
		
		StreamWriter sw = File.AppendText(recordPath);
		sw.WriteLine(DateTime.Now.ToShortTimeString() + "  " + record + "\n");
		sw.Flush();
		sw.Close();
	}
	
	/// <summary>
	/// Works the same way as RecordCallbackLog, but writes to callMethodPath.txt.
	/// </summary>
	void CallMethodLog(string record){
		string recordPath = FileUtils.GetDownloadedFilePath("PPHelper") + "/callMethodPath.txt";
		FileInfo t = new FileInfo(recordPath);
		
		if (!t.Exists){
			t.Create().Close();
		}
		
		StreamWriter sw = File.AppendText(recordPath);
		sw.WriteLine(DateTime.Now.ToShortTimeString() + "  " + record + "\n");
		sw.Flush();
		sw.Close();
	}
}
