/*
 * Connects the card and Google sign-in channel to the JSON portal base by subscribing to its
 * login, relogin, binding and billing events while the component is enabled. Each event becomes a
 * portal login request, a reconnect or a call to SDKGoogleHKManager. Login token and user ID come
 * from MycardUtil and go into signed login and binding URLs. A purchase runs from DoPay to a store
 * purchase by product ID, then to a success event carrying the receipt, then to a signed POST to
 * pay.php. The receipt is also kept in PlayerPrefs and posted once more ten seconds later.
 */
using UnityEngine;
using System.Collections.Generic;
using static GameEvent;
using System.Security.Cryptography;
using System.Text;
using System;

public class PlatformsPortal_GoogleMyCard : PlatformsJsonPortalBase
{
    /// <summary>
    /// Filled only by Awake, so Singleton returns null until a component of this type has woken; a
    /// later Awake replaces it.
    /// </summary>
    static PlatformsPortal_GoogleMyCard m_Instance = null;
    public PlatformsPortal_GoogleMyCard()
    {
	}
	
	public static PlatformsPortal_GoogleMyCard Singleton() 
	{
        return m_Instance;
	}
	
	void Awake()
	{
		m_Instance = this;
	}

    /// <summary>
    /// Every RegistEvent here has a matching UnRegistEvent in OnDisable; a handler added to one
    /// list must be added to the other, or it stays subscribed after the component is disabled.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();
        RegistEvent(SysEvent.EVENT_SYS_PLATFORM_GOOGLEHK_MYCARD_LOGIN_START, OnHandleMyCardCallBack);
        RegistEvent(SysEvent.EVENT_SYS_PLATFORM_GOOGLEHK_MYCARD_LOGIN_RELOGIN, OnHandleMyCardReLoginCallBack);
        RegistEvent(SysEvent.EVENT_SYS_PLATFORM_GOOGLEHK_RELOGIN, OnHandleGoogleReLogin);
        RegistEvent(SysEvent.EVENT_SYS_PLATFORM_GOOGLEHK_LOGIN_START, OnHandleGoogleHKLoginStart);
        RegistEvent(SysEvent.EVENT_SYS_PLATFORM_GOOGLEHK_LOGIN_SDK, OnHandleGoogleLoginSDK);
        RegistEvent(SysEvent.EVENT_SYS_PLATFORM_GOOGLEHK_LOGIN_RESULT, OnHandleGoogleHKLoginResult);
        RegistEvent(SysEvent.EVENT_SYS_PLATFORM_HONGKONG_UILOGIN, OnHandleBindingSignIn);

        RegistEvent(SysEvent.EVENT_SYS_PLATFORM_GOOGLEHK_Pay, OnHandleGoogleBillingStart);
        RegistEvent(SysEvent.EVENT_SYS_PLATFORM_GOOGLEHK_Pay_SUCCESS, OnHandleGoogleBillingSuccess);
        RegistEvent(SysEvent.EVENT_SYS_PLATFORM_GOOGLEHK_Notice, OnHandleGoogleBillingNotice);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        UnRegistEvent(SysEvent.EVENT_SYS_PLATFORM_GOOGLEHK_MYCARD_LOGIN_START, OnHandleMyCardCallBack);
        UnRegistEvent(SysEvent.EVENT_SYS_PLATFORM_GOOGLEHK_MYCARD_LOGIN_RELOGIN, OnHandleMyCardReLoginCallBack);
        UnRegistEvent(SysEvent.EVENT_SYS_PLATFORM_GOOGLEHK_RELOGIN, OnHandleGoogleReLogin);
        UnRegistEvent(SysEvent.EVENT_SYS_PLATFORM_GOOGLEHK_LOGIN_START, OnHandleGoogleHKLoginStart);
        UnRegistEvent(SysEvent.EVENT_SYS_PLATFORM_GOOGLEHK_LOGIN_SDK, OnHandleGoogleLoginSDK);
        UnRegistEvent(SysEvent.EVENT_SYS_PLATFORM_GOOGLEHK_LOGIN_RESULT, OnHandleGoogleHKLoginResult);
        UnRegistEvent(SysEvent.EVENT_SYS_PLATFORM_HONGKONG_UILOGIN, OnHandleBindingSignIn);

        UnRegistEvent(SysEvent.EVENT_SYS_PLATFORM_GOOGLEHK_Pay, OnHandleGoogleBillingStart);
        UnRegistEvent(SysEvent.EVENT_SYS_PLATFORM_GOOGLEHK_Pay_SUCCESS, OnHandleGoogleBillingSuccess);
        UnRegistEvent(SysEvent.EVENT_SYS_PLATFORM_GOOGLEHK_Notice, OnHandleGoogleBillingNotice);
    }

    /// <summary>
    /// The argument is ignored; this path and the Google login-start path both send portal login
    /// request 0.
    /// </summary>
    private object OnHandleMyCardCallBack(object arg)
    {
        RequestLogin(0);

        return null;
    }

    private object OnHandleMyCardReLoginCallBack(object arg)
    {
        Reconnect();
        return null;
    }

    /// <summary>
    /// Runs the base login step first, then asks SDKGoogleHKManager to sign in.
    /// </summary>
    protected object OnHandleGoogleLoginSDK(object pSender)
    {
        base.OnHandleLoginSDK(pSender);
        SDKGoogleHKManager.Singleton().GPLoginSDK();
        return null;
    }

    /// <summary>
    /// The argument is unboxed as bool, so any other type throws InvalidCastException. Success
    /// raises the login-start event, which reaches OnHandleGoogleHKLoginStart and RequestLogin(0).
    /// The binding state goes back to 0 on both branches.
    /// </summary>
    private object OnHandleGoogleHKLoginResult(object IsSuccess)
    {
        if ((bool)IsSuccess)
        {
            SendEvent(SysEvent.EVENT_SYS_PLATFORM_GOOGLEHK_LOGIN_START);
        }
        else
        {
            OnLoginFailed();
        }
        mIsInBinding = 0;
        return null;
    }

    private object OnHandleGoogleHKLoginStart(object IsSuccess)
    {
       
        LogManager.Log("Start Login Googleplay Server");
        RequestLogin(0);

        return null;
    }

    /// <summary>
    /// A guest binds from the settings' account page: the partner sign-in takes the account and
    /// password, and its token goes to the portal's binding instead of a new login.
    /// </summary>
    protected override object OnHandleRequestBindingLogin(object pSender)
    {
        base.OnHandleRequestBindingLogin(pSender);
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIAccountHongKong");
        return null;
    }

    /// <summary>
    /// Acts only when mIsInBinding is 2. The state is reset to 0 before RequestBindingPortal, so a
    /// repeated sign-in event does not start a second binding request.
    /// </summary>
    private object OnHandleBindingSignIn(object arg)
    {
        if (mIsInBinding == 2)
        {
            mIsInBinding = 0;
            RequestBindingPortal();
        }
        return null;
    }

    private object OnHandleGoogleReLogin(object arg)
    {
        Reconnect();
        return null;
    }

    /// <summary>
    /// The portal's bill number is there: the channel's billing takes the product.
    /// </summary>
    protected override void DoPay(int Price, uint ProductID, string BillNo, string ItemName, string UID, int Count)
    {
        // Only the product ID goes on; price, bill number, item name, UID and count are not used
        // by this channel.
        SendEvent(SysEvent.EVENT_SYS_PLATFORM_GOOGLEHK_Pay, ProductID);
    }

    /// <summary>
    /// The argument must be a boxed uint. The shop entry's ItemID_iOSHongKong string is split on
    /// commas and only its first part is sent as the store product, so "a,b" buys "a".
    /// currProductID keeps the shop ID for later steps.
    /// </summary>
    private object OnHandleGoogleBillingStart(object arg)
    {
		currProductID = (uint)arg;
		
		string str = DataConfigShop.Singleton().getShopConfigInfo(currProductID).ItemID_iOSHongKong;
        
		string[] shopIdD = CommonFunction.Split<string>(str,',').ToArray();

        LogManager.Log("OnHandleAppStoreRequestPayInfoCallBack productID = "+currProductID  + ";appstoreId = "+shopIdD[0]);
        SDKGoogleHKManager.Singleton().DoPay(shopIdD[0]);
        
        return null;
    }

    /// <summary>
    /// The receipt is written to PlayerPrefs before posting so that InvokeReceipt can send it again
    /// after 10 seconds. Both posts go to pay.php with PayBillToJason as callback, so unless that
    /// entry is emptied in the meantime the same receipt is posted twice.
    /// </summary>
    private object OnHandleGoogleBillingSuccess(object arg)
    {
        string receipt = arg.ToString();
        PlayerPrefs.SetString("AppStoreTransactionReceipt", receipt);
        postPay(receipt);
        // Invoke finds the method by its name string, so renaming InvokeReceipt silently stops the
        // second post.
        this.Invoke("InvokeReceipt", 10);
        return null;
    }

    /// <summary>
    /// Shows the argument's text in a one-button tip with a localized title and OK label.
    /// </summary>
    private object OnHandleGoogleBillingNotice(object arg)
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT", true), arg.ToString(), new string[1] { Localization.Get("UITIP_OK", true) }));
        return null;
    }

    /// <summary>
    /// Builds the signed form with GetPostDic and the pay key, then posts it to mURL plus
    /// "/pay.php".
    /// </summary>
    private void postPay(string receipt)
    {
        string mKey = "<pay-sign-key>";
        Dictionary<string, string> dic = GetPostDic(receipt,mKey);
		HttpRequest req = HttpRequest.Singleton();
		
        req.POST(mURL + "/pay.php", dic, (HttpRequest.POSTCB)PayBillToJason);
    }

    /// <summary>
    /// Reads the receipt saved by OnHandleGoogleBillingSuccess; a missing or empty entry sends
    /// nothing.
    /// </summary>
    private void InvokeReceipt()
    {
        string receipt = PlayerPrefs.GetString("AppStoreTransactionReceipt", string.Empty);
        LogManager.Log("InvokeReceipt receipt" + receipt);
        if(!string.IsNullOrEmpty(receipt))
        {
            HttpRequest req = HttpRequest.Singleton();
            string mKey = "<pay-sign-key>";
            Dictionary<string, string> dic = GetPostDic(receipt, mKey);
            req.POST(mURL + "/pay.php", dic, (HttpRequest.POSTCB)PayBillToJason);
        }
    }



    /// <summary>
    /// Both login values are read straight from MycardUtil's static fields.
    /// </summary>
    protected override string GetLoginToken()
    {
        return MycardUtil.Mycard_Token;
    }

    protected override string GetLoginUID()
    {
        return MycardUtil.Mycard_UserId;
    }

    /// <summary>
    /// verify is the MD5 of auth, then the timestamp, then the key, and the same timestamp goes out
    /// as time. Operator and loginLevel are fixed to "2", serverRealmID is empty, and guestId is
    /// the current account ID.
    /// </summary>
    protected override string GetBindingLoginURL()
    {
        string token = GetLoginToken();
        string auth = GetLoginAuth();
        string key = "<TOURIST_LOGIN_SECRET>";
        string hash = IxvoNo_Base.GetDeviceHash();
        string time = IxvoNo_Base.GetTimeStamp();
        string verify = TextEncode.Convert.MD5ByString(auth + time + key);
        string platform = GetPlatformID();
        string guestId = GetAccountID();
        return string.Format("{0}/pp/user_binding?req=doBinding&auth={1}&verify={2}&gameName={3}&time={4}&operator={5}&serverRealmID={6}&hash={7}&platform={8}&token={9}&uid={10}&loginLevel={11}&guestId={12}",
            mURL, auth, verify, GlobalConst.gameName, time, "2", string.Empty, hash, platform, token, GetLoginUID(), "2", guestId);
    }

    /// <summary>
    /// The sign is computed by GetLoginAuth over the dictionary, not over the URL text. The query
    /// repeats the same values, some under other names such as user_id for userid and sdk_id for
    /// sdkid, so a value changed in one place must be changed in both.
    /// </summary>
    protected override string GetLoginURL()
    {
        string url = mURL;
        string action = "user.login";
        string mKey = "<pay-sign-key>";
        string sdkid = "norrabex";
        string token = GetLoginToken();
        string userid = GetLoginUID();
        string platform = "android";
        string channel = GetPlatformID();
        string time = IxvoNo_Base.GetTimeStamp();
        Dictionary<string, string> mDic = new Dictionary<string, string>();
        mDic.Add("action", action);
        mDic.Add("sdkid", sdkid);
        mDic.Add("token", token);
        mDic.Add("userid", userid);
        mDic.Add("platform", platform);
        mDic.Add("channel", channel);
        mDic.Add("time", time);
        string sign = GetLoginAuth(mDic, mKey);

        return string.Format("{0}/?action=user.login&token={1}&user_id={2}&sdk_id={3}&platform={4}&channel={5}&time={6}&sign={7}", url, token, userid, sdkid, platform, channel, time, sign); 
    }


    /// <summary>
    /// IAPInfo splits the receipt into mJson and mSignature, which are sent as response_data and
    /// signature. The server_id field carries the realm ID and role_id carries the user ID. The
    /// sign covers every field added before it and is added last, so it is not part of its own
    /// input; any field added after it is unsigned.
    /// </summary>
    protected Dictionary<string, string> GetPostDic(string receipt,string key)
    {
        IAPInfo json = new IAPInfo(receipt);
        LogManager.Log("PlatformsPortal_GoogleHK GetPayURL");
        string action = "pay.index";
        string sdkid = "norrabex";
        string platform = "android";
        string server_id = DataUserManager.Singleton().GetUserInfo().ID.ToString();
        string verId = GlobalCacheValueManager.serverRealmID.ToString();
        string open_id = GlobalCacheValueManager.userId;
        string mJson = json.mJson;
        string signature = json.mSignature;
        string time = IxvoNo_Base.GetTimeStamp();
        Dictionary<string, string> mDic = new Dictionary<string, string>();
        mDic.Add("action", action);
        mDic.Add("sdk_id", sdkid);
        mDic.Add("platform", platform);
        mDic.Add("server_id", verId);
        mDic.Add("open_id", open_id);
        mDic.Add("response_data",mJson);
        mDic.Add("time", time);
        mDic.Add("money_type", MycardUtil.PriceLocale.ToString());
        mDic.Add("signature", signature);
        mDic.Add("role_id", server_id);
        string sign = GetLoginAuth(mDic, key);
        mDic.Add("sign",sign);
        return mDic;
    }

}
