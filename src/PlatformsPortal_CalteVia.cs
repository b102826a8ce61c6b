/*
 * Runs an account flow over HTTP GET. Each OnHandle...CallBack takes a string or string array,
 * builds a query URL and sends it through HttpRequest with a matching ...Back callback. Every
 * callback first treats a non-null error or an empty reply as a network failure and shows the
 * Net_16 tip. Otherwise it parses the reply into SDKBackInfo and branches on the text of status
 * (or result). Session ID, UID and account are shared through CalteViaUtil: login and registration
 * replies store them, and the binding URL reads them back. A successful login chains into the
 * phone-binding query, and the uname query chains into requesting a code.
 */
using System;
using System.Text;
public class PlatformsPortal_CalteVia : PlatformsPortalBase
{
    //注册游戏后获得的唯一ID
    public string str_CalteVia_ID = "S00000001";
    //和AllFun平台对接的渠道ID 
    public string str_CalteVia_Channel = "YWCS001";
    //初始化接口
    private string str_Init = "http://sdk.allfungame.com/?m=AppAuth&action=InitAuth";
    //登录接口
    private string str_Login = "http://sdk.allfungame.com/?m=appUser&action=login";
    //微信登录
    private string str_WeChat = "http://sdk.allfungame.com/?m=AppUser&action=loginpartner";
    //注册接口
    private string str_Register = "http://sdk.allfungame.com/?m=appUser&action=register";
    //手机注册接口
    private string str_PhoneReg = "http://sdk.allfungame.com/?m=appUser&action=PhoneReg";
    //发送验证码
    private string str_BuildCode = "http://sdk.allfungame.com/?m=appUser&action=BuildCode";
    //重置密码
    private string str_SetPassWord = "http://sdk.allfungame.com/?m=appUser&action=SetPassWord";
    //查询手机绑定信息
    private string str_SelectPhone = "http://sdk.allfungame.com/?m=appUser&action=SelectPhone";
    //游戏点击加入会员（临时账户转正式会员）
    private string str_MobileBind = "http://sdk.allfungame.com/?m=appUser&action=MobileBind";
    //手机（web）版是否绑定user_name
    private string str_SelectUname = "http://sdk.allfungame.com/?m=appUser&action=SelectUname";
    //手机(web)版游戏客户端同步设置密码
    private string str_UpdatePassword = "http://sdk.allfungame.com/?m=appUser&action=UpdatePassword";

    #region 监听的消息
    /// <summary>
    /// Both lifecycle overrides are empty and skip base, so the base versions never run for this
    /// portal.
    /// </summary>
    protected override void OnEnable()
    {

    }

    protected override void OnDisable()
    {
    }

    //初始化SDK
    object OnHandleInitSDKCallBack(object arg)
    {
        // The init URL carries the shared app and device fields from CalteViaPublicInfo. InitBack
        // opens the login UI only on status 1.
        HttpRequest vHttpReq = HttpRequest.Singleton();
        vHttpReq.GET(GetInitURL(), InitBack);
        return null;
    }

    //登录SDK处理
    private object OnHandleLoginSDKCallBack(object arg)
    {
        // arg must be a string[] with at least two items, name then password. Any other type
        // becomes null, and the indexing then throws.
        string[] user = arg as string[];
        HttpRequest vHttpReq = HttpRequest.Singleton();
        vHttpReq.GET(GetLoginURL(user[0], user[1]), LoginBack);
        return null;
    }

    //注册(临时账户)
    private object OnHandleRegisterCallBack(object arg)
    {
        // Same layout as login: [0] is the name, [1] is the password.
        string[] pass = arg as string[];
        HttpRequest vHttpReq = HttpRequest.Singleton();
        vHttpReq.GET(GetRegisterURL(pass[0], pass[1]), RegisterBack);

        return null;
    }

    //手机账号注册
    object OnHandlePhoneRegCallBack(object arg) {
        // Expects three items in this order: mobile, password, verification code.
        string[] pass = arg as string[];
        HttpRequest vHttpReq = HttpRequest.Singleton();
        vHttpReq.GET(GetPhoneRegURL(pass[0], pass[1],pass[2]), PhoneRegBack);

        return null;
    }

    //获取验证码
    private object OnHandleBuildCodeCallBack(object arg)
    {
        // arg is the mobile number. A non-string arg becomes null, which string.Format writes as
        // empty text.
        string mobile = arg as string;
        HttpRequest vHttpReq = HttpRequest.Singleton();
        vHttpReq.GET(GetBuildCodeURL(mobile), BuildCodeBack);

        return null;
    }

    //设置密码
    private object OnHandleSetPassWordCallBack(object arg)
    {
        // Expects three items in this order: name, old password, new password.
        string[] pass = arg as string[];
        HttpRequest vHttpReq = HttpRequest.Singleton();
        vHttpReq.GET(GetSetPassWordURL(pass[0], pass[1],pass[2]), SetPasswordBack);
        return null;
    }

    //查询手机是否已经绑定
    private object OnHandleSelectPhoneCallBack(object arg)
    {
        // LoginBack also calls this directly, with CalteViaUtil.GetAccount(), after a successful
        // login.
        string name = arg as string;
        HttpRequest vHttpReq = HttpRequest.Singleton();
        vHttpReq.GET(GetSelectPhoneURL(name), SelectPhoneBack);
        return null;
    }

    //绑定临时账户
    private object OnHandleMobileBindCallBack(object arg)
    {
        // Expects mobile then code. The account name and member ID are read from CalteViaUtil when
        // the URL is built.
        string[] pass = arg as string[];
        HttpRequest vHttpReq = HttpRequest.Singleton();
        vHttpReq.GET(GetMobileBindURL(pass[0], pass[1]), MobileBindBack);
        return null;
    }


    //查询当前手机是否被绑定过
    private object OnHandleSelectUnameCallBack(object arg)
    {
   
        string model = arg as string;
        HttpRequest vHttpReq = HttpRequest.Singleton();
        // model is also passed as user data, so SelectUnameBack can reuse it as the mobile number
        // for a code request.
        vHttpReq.GET(GetSelectUnameURL(model), SelectUnameBack,model);
        return null;
    }

    //找回密码
    private object OnHandleUpdatePasswordCallBack(object arg)
    { 
        // Expects three items in this order: mobile, new password, code.
        string[] pass = arg as string[];
        HttpRequest vHttpReq = HttpRequest.Singleton();
        vHttpReq.GET(GetUpdatePasswordURL(pass[0], pass[1], pass[2]), UpdatePasswordBack);
        return null;
    }


    #endregion

    #region 初始化

    void InitBack(string url, string error, string reply, object userData)
    {
        // Unlike the other callbacks, an init failure is only logged and shows no tip.
        if (null != error || reply == string.Empty)
        {
            LogManager.Log("InitBack error:" + error);
            return;
        }
        LogManager.Log("InitBack reply = " + reply);

        SDKBackInfo back = LitJson.JsonMapper.ToObject<SDKBackInfo>(reply);
        LogManager.Log("status=" + back.status + ";desc=" + back.desc);
        // Status is compared by its text. Any value other than 1 leaves the login UI closed and
        // nothing else happens.
        if (back.status.ToString() == "1")
        {
            //展现登录界面
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI,new ShowUIInfo("UILoginAccount",0));
        }
      
    }
    #endregion 

    #region 登录回来
    //登录回来
    void LoginBack(string url, string error, string reply, object userData)
    {
        // A transport failure shows the generic Net_16 tip and stops before any parsing.
        if (null != error || reply == string.Empty)
        {
            LogManager.Log("LoginBack error:" + error);
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(
             Localization.Get("UITIP_HINT", true),
             Localization.Get("Net_16", true),
             new string[] { Localization.Get("UITIP_OK", true) }));
            return;
        }
        LogManager.Log("LoginBack reply received");

        SDKBackInfo back = LitJson.JsonMapper.ToObject<SDKBackInfo>(reply);
        LogManager.Log("status=" + back.status + ";desc=" + back.desc +";uid="+back.uid + ";up_username=" + back.up_username);
        if (back.status.ToString() != "1")
        {
            // desc is shown when present; msg is shown when desc is null or empty.
            string mainTitle = string.IsNullOrEmpty(back.desc) ? back.msg : back.desc;
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(
                             Localization.Get("UITIP_HINT", true),
                             mainTitle,
                             new string[] { Localization.Get("UITIP_OK", true) }));
        }
        else
        { 
            // Session and UID are stored before the phone query, which then reads the account from
            // CalteViaUtil.
            CalteViaUtil.SetSessionID(back.sessionid);          
            CalteViaUtil.SetUID(back.uid.ToString());
            // Login finishes in SelectPhoneBack, not here.
            OnHandleSelectPhoneCallBack(CalteViaUtil.GetAccount());
        }

    }
    #endregion

    #region 注册回来
    //注册回来
    void RegisterBack(string url, string error, string reply, object userData)
    {
        if (null != error || reply == string.Empty)
        {
            LogManager.Log("RegisterBack error:" + error);
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(
            Localization.Get("UITIP_HINT", true),
            Localization.Get("Net_16", true),
            new string[] { Localization.Get("UITIP_OK", true) }));
            return;
        }
        LogManager.Log("RegisterBack reply received");

        SDKBackInfo back = LitJson.JsonMapper.ToObject<SDKBackInfo>(reply);
        LogManager.Log("status=" + back.status + ";desc=" + back.desc + ";uid=" + back.uid + ";up_username=" + back.up_username);
        if (back.status.ToString() != "1")
        {
            string mainTitle = string.IsNullOrEmpty(back.desc) ? back.msg : back.desc;
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(
             Localization.Get("UITIP_HINT", true),
            mainTitle,
             new string[] { Localization.Get("UITIP_OK", true) }));
        }
        else
        {
            CalteViaUtil.SetSessionID(back.sessionid);
            CalteViaUtil.SetUID(back.uid.ToString());
        }

        // Sent on both success and failure with the raw status, so listeners must check it
        // themselves.
        SendEvent(GameEvent.SysEvent.EVENT_SYS_TEMP_ACCOUNT_REGISTER_BACK, back.status );
    }
    #endregion

    #region 手机电话注册
    void PhoneRegBack(string url,string error,string reply,object userData)
    {
        if (null != error || reply == string.Empty)
        {
            LogManager.Log("PhoneRegBack error:" + error);
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(
            Localization.Get("UITIP_HINT", true),
            Localization.Get("Net_16", true),
            new string[] { Localization.Get("UITIP_OK", true) }));
            return;
        }
        LogManager.Log("PhoneRegBack reply received");

        SDKBackInfo back = LitJson.JsonMapper.ToObject<SDKBackInfo>(reply);
        LogManager.Log("status=" + back.status + ";desc=" + back.desc + ";uid=" + back.uid + ";up_username=" + back.up_username +";msg"+back.msg );
        if (back.status.ToString() != "1")
        {
            string mainTitle = string.IsNullOrEmpty(back.desc) ? back.msg : back.desc;
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(
                         Localization.Get("UITIP_HINT", true),
                        mainTitle,
                         new string[] { Localization.Get("UITIP_OK", true) }));
        }
        else
        {
            CalteViaUtil.SetSessionID(back.sessionid);
            CalteViaUtil.SetUID(back.uid.ToString());
        }

        // As with registration, the completion event fires for every parsed reply and carries the
        // status.
        SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_CALTEVIA_PHONEREG_OVER, back.status);
   

    }
    #endregion

    #region 获取验证码返回
    void BuildCodeBack(string url, string error, string reply, object userData)
    {
        if (null != error || reply == string.Empty)
        {
            LogManager.Log("BuildCodeBack error:" + error);
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(
            Localization.Get("UITIP_HINT", true),
            Localization.Get("Net_16", true),
            new string[] { Localization.Get("UITIP_OK", true) }));
            return;
        }
        LogManager.Log("BuildCodeBack reply = " + reply);

        SDKBackInfo back = LitJson.JsonMapper.ToObject<SDKBackInfo>(reply);
        LogManager.Log("result=" + back.result + "msg=" + back.msg + "desc=" + back.desc);
        // The tip is shown whatever the outcome. The event carries result, not status.
        string mainTitle = string.IsNullOrEmpty(back.desc ) ? back.msg : back.desc ;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(
                     Localization.Get("UITIP_HINT", true),
                    mainTitle,
                     new string[] { Localization.Get("UITIP_OK", true) }));
        SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_CALTEVIA_VALIDATION_ERROR, back.result);
    }
    #endregion

    #region 设置密码返回
    void SetPasswordBack(string url,string error,string reply,object userData)
    {
        if (null != error || reply == string.Empty)
        {
            LogManager.Log("SetPassWordBack error:" + error);
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(
            Localization.Get("UITIP_HINT", true),
            Localization.Get("Net_16", true),
            new string[] { Localization.Get("UITIP_OK", true) }));
            return;
        }
        LogManager.Log("SetPassWordBack reply = " + reply);

        SDKBackInfo back = LitJson.JsonMapper.ToObject<SDKBackInfo>(reply);
        LogManager.Log("status=" + back.status + ";msg=" + back.msg);
        if (back.status.ToString() == "1")
        { 
            // On success the tip gets SetPasswordSuccess as its callback and a TXT_8 button.
            // Failure shows the message with a COMMON_KNOW button and no callback. Only msg is
            // shown here, never desc.
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(
                Localization.Get("UITIP_HINT", true),
                back.msg,
                new string[] { Localization.Get("TXT_8", true) },null, SetPasswordSuccess));
        }
        else
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(
                Localization.Get("UITIP_HINT", true),
                back.msg,
                new string[] { Localization.Get("COMMON_KNOW", true) }));
        }
    }
    #endregion

    #region 查询手机是否绑定返回
    void SelectPhoneBack(string url, string error, string reply, object userData)
    {
        if (null != error || reply == string.Empty)
        {
            LogManager.Log("SelectPhoneBack error:" + error);
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(
            Localization.Get("UITIP_HINT", true),
            Localization.Get("Net_16", true),
            new string[] { Localization.Get("UITIP_OK", true) }));
            return;
        }
        LogManager.Log("SelectPhoneBack reply = " + reply);

        SDKBackInfo back = LitJson.JsonMapper.ToObject<SDKBackInfo>(reply);
        LogManager.Log("status=" + back.status + ";msg=" + back.msg);
        // Status -1 sends the CalteVia login-over event. Any other status, including 1, hides the
        // account UI and sends the login event with "0".
        if (back.status.ToString() == "-1")
        {
            SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_CALTEVIA_LOGIN_OVER, null);
        }
        else
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UILoginAccount");
            SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_IOS_UILOGIN,"0");
        }
    }
    #endregion

    #region 游戏绑定
    void MobileBindBack(string url, string error, string reply, object userData)
    {
        if (null != error || reply == string.Empty)
        {
            LogManager.Log("MobileBindBack error:" + error);
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(
            Localization.Get("UITIP_HINT", true),
            Localization.Get("Net_16", true),
            new string[] { Localization.Get("UITIP_OK", true) }));
            return;
        }
        LogManager.Log("MobileBindBack reply = " + reply);

        SDKBackInfo back = LitJson.JsonMapper.ToObject<SDKBackInfo>(reply);
        LogManager.Log("status=" + back.status + ";msg=" + back.msg);
        // Used by both branches. On success the tip also gets SetBindSuccess and a CalteVia_2
        // button.
        string mainTitle = string.IsNullOrEmpty(back.desc) ? back.msg : back.desc;
        if (back.status.ToString() == "1")
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(
                Localization.Get("UITIP_HINT", true),
                mainTitle,
                new string[] { Localization.Get("CalteVia_2", true)}, null,SetBindSuccess));
        }
        else
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(
               Localization.Get("UITIP_HINT", true),
               mainTitle,
                new string[] { Localization.Get("COMMON_KNOW", true) }));
        }
    }

    #endregion

    #region 查询当前手机是否绑定
    void SelectUnameBack(string url,string error,string reply,object userData)
    {
        if (null != error || reply == string.Empty)
        {
            LogManager.Log("SelectUnameBack error:" + error);
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(
            Localization.Get("UITIP_HINT", true),
            Localization.Get("Net_16", true),
            new string[] { Localization.Get("UITIP_OK", true) }));
            return;
        }
        LogManager.Log("SelectUnameBack reply = " + reply);

        SDKBackInfo back = LitJson.JsonMapper.ToObject<SDKBackInfo>(reply);
        LogManager.Log("status=" + back.status);
        // On -1, the user data (the value sent as model) is used as the mobile number for a new
        // code request. Otherwise it sends a validation error with "0" and shows tip CalteVia_1.
        if (back.status.ToString() == "-1")
        {
            string mobile =  userData as string;
            OnHandleBuildCodeCallBack(mobile);
        }
        else
        {
            SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_CALTEVIA_VALIDATION_ERROR, "0");
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(
              Localization.Get("UITIP_HINT", true),
              Localization.Get("CalteVia_1", true),
               new string[] { Localization.Get("UITIP_OK", true) }));
        }
    }

    #endregion
    
    #region 找回密码

    void UpdatePasswordBack(string url, string error, string reply, object userData)
    {
        if (null != error || reply == string.Empty)
        {
            LogManager.Log("UpdatePasswordBack error:" + error);
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(
            Localization.Get("UITIP_HINT", true),
            Localization.Get("Net_16", true),
            new string[] { Localization.Get("UITIP_OK", true) }));
            return;
        }
        LogManager.Log("UpdatePasswordBack reply = " + reply);

        SDKBackInfo back = LitJson.JsonMapper.ToObject<SDKBackInfo>(reply);
        LogManager.Log("status=" + back.status + ";desc=" + back.desc);
        string mainTitle = string.IsNullOrEmpty(back.desc) ? back.msg : back.desc;
        // On success, FindPasswordSuccess is tied to the TXT_8 button. Failure gets a COMMON_KNOW
        // button with no callback.
        if (back.status.ToString() == "1")
        { 
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(
                Localization.Get("UITIP_HINT", true),
                mainTitle,
                new string[] { Localization.Get("TXT_8", true) }, null, FindPasswordSuccess));
        }
        else
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(
                Localization.Get("UITIP_HINT", true),
                mainTitle,
                new string[] { Localization.Get("COMMON_KNOW", true) }));
        }

    }

    /// <summary>
    /// The three success callbacks ignore the index and object; each only sends its completion
    /// event.
    /// </summary>
    void FindPasswordSuccess(int vIndex,object vOb)
    {
        SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_CALTEVIA_FIND_OVER, null);
    }

    void SetPasswordSuccess(int vIndex,object vOb)
    {
        SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_CALTEVIA_SETPWD_OVER, null);
    }


    void SetBindSuccess(int vIndex,object vOb)
    {
        SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_CALTEVIA_BIND_OVER, null);
    }

    #endregion





    #region 请求给外部的URL

    //初始化url
    protected string GetInitURL()
    {
        // Only init, login, register and phone registration are wrapped by CalteViaPublicInfo. The
        // other URLs go out without the app and device fields.
        string url = CalteViaPublicInfo(str_Init);
        LogManager.Log("GetInitURL url=" + url);
        return url;
    }


    //获取登录url
    protected string GetLoginURL(string name, string password)
    {
        // Name and password both go into the query; the log keeps only the name.
        string url = string.Format("{0}&uname={1}&pwd={2}",CalteViaPublicInfo(str_Login),name,password);


        LogManager.Log("GetLoginURL uname=" + name);
        return url;
    }

    //获取注册url
    protected string GetRegisterURL(string name,string password)
    {
        string url = string.Format("{0}&uname={1}&pwd={2}", CalteViaPublicInfo(str_Register), name, password);
        LogManager.Log("GetRegisterURL uname=" + name);
        return url;
    }

    //手机注册
    protected string GetPhoneRegURL(string mobile, string password,string code)
    { 
        // Mobile, password and code go in that fixed order after the shared fields.
        string url = string.Format("{0}&mobile={1}&pwd={2}&code={3}", CalteViaPublicInfo(str_PhoneReg), mobile, password, code);
        LogManager.Log("GetPhoneRegURL mobile=" + mobile);
        return url;
    
    }

    //获取验证码
    protected string GetBuildCodeURL(string mobile)
    {
        string url = string.Format("{0}&mobile={1}", str_BuildCode, mobile);
        LogManager.Log("GetBuildCodeURL url=" + url);
        return url;
    }

    //设置密码
    protected string GetSetPassWordURL(string name,string oldpwd,string newpwd)
    {
        string url = string.Format("{0}&uname={1}&oldpwd={2}&newpwd={3}", str_SetPassWord, name, oldpwd, newpwd);
        LogManager.Log("GetSetPassWordURL uname=" + name);
        return url;
    }


    //查询手机号是否绑定
    protected string GetSelectPhoneURL(string name)
    {
        string url = string.Format("{0}&uname={1}", str_SelectPhone, name);
        LogManager.Log("GetSelectPhoneURL url=" + url);
        return url;
    }

    protected string GetMobileBindURL(string mobile,string code)
    {
        // uname comes from CalteViaUtil.GetAccount, and member_id is the UID stored by the last
        // successful login, registration or phone registration reply.
        string url = string.Format("{0}&uname={1}&mobile={2}&code={3}&member_id={4}", str_MobileBind,CalteViaUtil.GetAccount(),mobile,code,CalteViaUtil.GetUID());
        LogManager.Log("GetMobileBindURL url=" + url);

        return url;
    }

    //查询当前手机是否可绑定
    protected string GetSelectUnameURL( string model)
    {
        // This model value is the same one SelectUnameBack later uses as the mobile number.
        string url = string.Format("{0}&model={1}", str_SelectUname, model);
        LogManager.Log("GetSelectUnameURL url=" + url);
        return url;
    }

    //重置密码
    protected string GetUpdatePasswordURL(string mobile, string password,string code)
    {
        // The single mobile value fills both uname and mobile.
        string url = string.Format("{0}&uname={1}&pwd={2}&code={3}&mobile={4}", str_UpdatePassword,mobile,password,code,mobile);
        LogManager.Log("GetUpdatePasswordURL mobile=" + mobile);
        return url;

    }



    #endregion



    #region 公共接口
    /// <summary>
    /// 统一封装连接地址
    /// </summary>
    /// <param name="url"></param>
    /// <returns></returns>
    public string CalteViaPublicInfo(string url)
    {
      
        // Device fields come from static helpers on PlatformsPortal_iOS and band is fixed, so
        // every wrapped URL gets the same device block.
        string band = "Apple";
        string model = PlatformsPortal_iOS.GetDeviceType();
        string mac = PlatformsPortal_iOS.GetMacAddress();
        string deviceId = PlatformsPortal_iOS.GetDeviceUUID();
        string deviceOSVersion = PlatformsPortal_iOS.GetOSVersion();

        // After the endpoint, the order is id, channel, model, band, deviceId, mac,
        // deviceOSVersion. The endpoint already holds a query, hence the leading &.
        string comeon = string.Format("{0}&id={1}&channel={2}&model={3}&band={4}&deviceId={5}&mac={6}&deviceOSVersion={7}", url, str_CalteVia_ID, str_CalteVia_Channel, model, band, deviceId, mac, deviceOSVersion);
        return comeon;
    }

    //字符串转换成Unicode
    public static string StringToUnicode(string s)
    {
        char[] charbuffers = s.ToCharArray();
        byte[] buffer;
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < charbuffers.Length; i++)
        {
            buffer = System.Text.Encoding.Unicode.GetBytes(charbuffers[i].ToString());
            sb.Append(String.Format("\\u{0:X2}{1:X2}", buffer[1], buffer[0]));
        }
        return sb.ToString();
    }
    //Unicode转换成字符串
    public static string UnicodeToString(string srcText)
    {
        string dst = "";
        string src = srcText;
        // Input is read in six-character groups. Characters after the last full group are dropped,
        // and the first two characters of each group are skipped without being checked.
        int len = srcText.Length / 6;
        for (int i = 0; i <= len - 1; i++)
        {
            string str = "";
            str = src.Substring(0, 6).Substring(2);
            src = src.Substring(6);

            byte[] bytes = new byte[2];
            bytes[1] = byte.Parse(int.Parse(str.Substring(0, 2), System.Globalization.NumberStyles.HexNumber).ToString());
            bytes[0] = byte.Parse(int.Parse(str.Substring(2, 2), System.Globalization.NumberStyles.HexNumber).ToString());
            dst += System.Text.Encoding.Unicode.GetString(bytes);

        }
        return dst;
    }

    #endregion
}
