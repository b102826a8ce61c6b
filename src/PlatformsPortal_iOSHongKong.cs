/*
 * Handles Facebook login, tourist login and App Store payment for the Hong Kong iOS build through
 * the JSON portal base. Login URLs and payment posts are signed by passing their fields as a
 * dictionary, with a key, to GetLoginAuth and then sending the result as sign. A purchase sends
 * the configured store item to IOSStoreKitUtil. The returned receipt is kept in PlayerPrefs and
 * posted to GetHongKongPayUrl, and it is posted once more ten seconds later if the stored receipt
 * is still set.
 */
using System.Collections.Generic;
using UnityEngine;
using static GameEvent;
using System;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;
using TextEncode;
using zenvodor.protocol.login;
public class PlatformsPortal_iOSHongKong : PlatformsJsonPortalBase
{
    static PlatformsPortal_iOSHongKong m_Instance;

    public PlatformsPortal_iOSHongKong() { }
    public static PlatformsPortal_iOSHongKong Singleton()
    {
        return m_Instance;
    }

    void Awake()
    {
        m_Instance = this;
    }

    protected override void OnEnable()
    {
      
    }

    protected override void OnDisable()
    {
       
    }

    private object OnHandleFacebookLoginCallBack(object arg)//"OnHandleFacebookLoginCallBack"
    {
        RequestLogin(0, null);
        return null;
    }

    private object OnHandleFacebookTouristLoginCallBack(object arg)//"OnHandleFacebookTouristLoginCallBack"
    {
        // Marks the session as a tourist login before the request, and LoginGame from the base
        // class handles the reply.
        GlobalValueManager.SetLoginType(LoginType.LT_TouristLogin);
        string url = GetTouristLoginURL();
        LogManager.Log("TouristLoginGame url=" + url);
        var request = HttpRequest.Singleton();
        request.GET(url, LoginGame);
        return null;
    }

    private object OnHandleFacebookReLoginCallBack(object arg)
    {
        Reconnect();
        return null;
    }

    protected override object OnHandleLogOut(object pSender)
    {

        // Logs out of Facebook whatever the sender holds.
        IOSHongKongUtil.IOSFacebookLogout();
        return null;
    }

    object OnHandleAppStoreRequestPayInfoCallBack(object arg)//"VC_AppStoreRequestPayInfo"
    {
        // The argument must be a boxed uint, and it stays in currProductID.
        currProductID = (uint)arg;
        string appstoreId = DataConfigShop.Singleton().getShopConfigInfo(currProductID).ItemID_iOSHongKong;
        // The config may list several comma-separated IDs, and only the first is bought, so a,b
        // buys a.
        string[] appstoreIds = CommonFunction.Split<string>(appstoreId, ',').ToArray();
        LogManager.Log("OnHandleAppStoreRequestPayInfoCallBack productID = " + currProductID + ";appstoreId = " + appstoreIds[0]);
        IOSStoreKitUtil.payIOSStore(appstoreIds[0]);

        return null;
    }

    public void GetTransactionReceipt(string receipt)
    {
        LogManager.Log("GetTransactionReceipt receipt = " + receipt);
        if (receipt.Contains("falied"))
        {
            SendEvent(GameEvent.SysEvent.ACT_CARD_PAY_NOT_FINISHED);
        }
        else
        {
            // The success event goes out as soon as the store returns a receipt, before the server
            // has answered the post.
            SendEvent(GameEvent.SysEvent.kMSGIDX_REQ_PAY_SUCCESS);
            // Stored so that InvokeReceipt can post it again. The ten-second Invoke finds that
            // method by its name.
            PlayerPrefs.SetString("AppStoreTransactionReceipt", receipt);
            postPay(receipt);
            Invoke("InvokeReceipt", 10);
        }

    }

    private void InvokeReceipt()
    {
        string receipt = PlayerPrefs.GetString("AppStoreTransactionReceipt", string.Empty);
        LogManager.Log("InvokeReceipt receipt" + receipt);
        if (!string.IsNullOrEmpty(receipt))
        {
            postPay(receipt);
        }
    }

    private void postPay(string receipt)
    {
        HttpRequest https = HttpRequest.Singleton();
        string key = "<sign-key>";
        Dictionary<string, string> dic = new Dictionary<string, string>();
        #region
        dic.Add("action", "pay.index");
        dic.Add("sdk_id", "norrabex");
        dic.Add("platform", "ios");
        dic.Add("server_id", GlobalCacheValueManager.serverRealmID.ToString());
        dic.Add("open_id", GlobalCacheValueManager.userId);
        dic.Add("response_data", receipt);
        dic.Add("time", IxvoNo_Base.GetTimeStamp());
        dic.Add("money_type", MycardUtil.PriceLocale.ToString());
        dic.Add("role_id", DataUserManager.Singleton().GetUserInfo().ID.ToString());
        // The signature is computed over the fields added so far, so it never covers itself. Every
        // field must be added before this line, and Dictionary.Add throws on a duplicate key.
        dic.Add("sign", GetLoginAuth(dic, key));
        #endregion
        https.POST(this.GetHongKongPayUrl(), dic, PayBillToJason);
    }

    /// <summary>
    /// Tourist login sends an empty token and uses the device identifier as the user ID.
    /// </summary>
    protected string GetTouristLoginURL()
    {
        string action = "user.login";
        string key = "<sign-key>";
        string SDKID = "norrabex";

        string token = string.Empty;
        string user_id = SystemInfo.deviceUniqueIdentifier;
        string platform = "ios";
        string channel = GetPlatformID();
        string time = IxvoNo_Base.GetTimeStamp();

        Dictionary<string, string> dic = new Dictionary<string, string>();
        #region
        dic.Add("action", action);
        dic.Add("sdkid", SDKID);
        dic.Add("token", token);
        dic.Add("userid", user_id);
        dic.Add("platform", platform);//进游戏的平台
        dic.Add("channel", channel);//渠道ID
        dic.Add("time", time);
        #endregion
        // The signed field names sdkid and userid differ from the query names sdk_id and user_id,
        // so the two lists must be changed together.
        string signOrg = this.GetLoginAuth(dic, key);

        return string.Format("{0}/?action={1}&token={2}&user_id={3}&sdk_id={4}&platform={5}&channel={6}&time={7}&sign={8}", mURL, action, token, user_id, SDKID, platform, channel, time, signOrg);
    }

    protected override string GetLoginURL()
    {
        LogManager.Log("PlatformsPortal_iOSHongKong GetLoginURL");
        string host = "http://test-platform.example";
        string action = "user.login";
        string key = "<sign-key>";
        string sdkid = "norrabex";

        // Token and user ID come from MycardUtil, and the rest of the fields match the tourist
        // URL.
        string token = MycardUtil.Mycard_Token;
        string user_id = MycardUtil.Mycard_UserId;
        string platform = "ios";
        string channel = GetPlatformID();
        string time = IxvoNo_Base.GetTimeStamp();

        Dictionary<string, string> dic = new Dictionary<string, string>();
        #region
        dic.Add("action", action);
        dic.Add("sdkid", sdkid);
        dic.Add("token", token);
        dic.Add("userid", user_id);//登录SDK给予的UID
        dic.Add("platform", platform);//进游戏的平台
        dic.Add("channel", channel);//渠道ID
        dic.Add("time", time);
        #endregion
        string signOrg = this.GetLoginAuth(dic, key);

        return string.Format("{0}/?action={1}&token={2}&user_id={3}&sdk_id={4}&platform={5}&channel={6}&time={7}&sign={8}", mURL, action, token, user_id, sdkid, platform, channel, time, signOrg);
    }

}
