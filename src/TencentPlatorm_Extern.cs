/*
 * Manages Tencent-platform payments and polls the player's Tencent balance. Login, relogin and
 * character-info events start polling, and user-change or disconnect events stop it and reset all
 * state. While polling is on, Update counts down through mCheckTimeArray and sends one balance GET
 * per step. The replies, and replies to item purchases, are XML whose state element carries a
 * result code and the new balance. RequestPayInfo compares that cached balance with an item's
 * price. If the balance covers the price, it buys from the server with balance; if not, it asks
 * the Tencent pay flow for a recharge, and a successful recharge restarts polling to wait for the
 * credit.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Xml.Serialization;
using CodeStage;

/// <summary>
/// 腾讯平台中介
/// </summary>
public class TencentPlatorm_Extern : PlatformsPortalBase
{
    /// <summary>
    /// Set only by a successful pay result. Cleared when a balance change is seen, when a new
    /// recharge starts or when polling is reset, so the arrival tip shows once per payment.
    /// </summary>
    bool mIsFinishTencentPay = false;//购买完成

    /// <summary>
    /// 到账结果是否收到
    /// </summary>
    bool mIsReceiveTencentMoney = false;

    /// <summary>
    /// -1 means no balance is known yet. Any real balance differs from it, so the first reply after
    /// a reset always raises the money-change event.
    /// </summary>
    ObscuredInt mCacheCurrentTencentMoney = (ObscuredInt)(-1);

    /// <summary>
    /// 查询到账时间步，单位秒
    /// </summary>
    public float[] mCheckTimeArray;

    /// <summary>
    /// 当前查询用时间
    /// </summary>    
    float mCurrentTimer = 0;

    /// <summary>
    /// 当前轮询次数
    /// </summary>    
    int mCurrentCheckStep = 0;

    /// <summary>
    /// Gates Update. It turns false when polling is disabled or when every step in mCheckTimeArray
    /// has been used.
    /// </summary>
    bool mIsStartCheck = false;

    /// <summary>
    /// Each registration here is undone in OnDisable. Login-type events start polling, and
    /// user-change or disconnect events stop it.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();
        RegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_CHANGE_USER, OnHandleLTotalLogout);
        RegistEvent(GameEvent.WebEvent.EVENT_WEB_DISCONNECT, OnHandleLTotalLogout);
        RegistEvent(GameEvent.WebEvent.EVENT_WEB_RELOGIN_FINISH, OnHandleReloginFinish);
        RegistEvent(GameEvent.WebEvent.kMSGIDX_CHARACTER_INFO, OnHandleRepCharacterInfo);
        RegistEvent(GameEvent.EventTencent.Event_Tencent_REP_Pay, OnHandleRepTencentPay);

        RegistEvent(GameEvent.EventTencent.Event_Tencent_Direct_Recharge, OnHandleReqRechargeTencent);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        UnRegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_CHANGE_USER, OnHandleLTotalLogout);
        UnRegistEvent(GameEvent.WebEvent.EVENT_WEB_DISCONNECT, OnHandleLTotalLogout);
        UnRegistEvent(GameEvent.WebEvent.EVENT_WEB_RELOGIN_FINISH, OnHandleReloginFinish);
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_CHARACTER_INFO, OnHandleRepCharacterInfo);
        UnRegistEvent(GameEvent.EventTencent.Event_Tencent_REP_Pay, OnHandleRepTencentPay);

        UnRegistEvent(GameEvent.EventTencent.Event_Tencent_Direct_Recharge, OnHandleReqRechargeTencent);
    }

    /// <summary>
    /// Only a QQ login supplies a pay token. On every other platform the paytoken query value is an
    /// empty string.
    /// </summary>
    string m_PayToken
    {
        get
        {
            string payToken = string.Empty;
            if (TencentUserDataMgr.Singleton().m_Platform == EPlatform.ePlatform_QQ)
            {
                payToken = TencentUserDataMgr.Singleton().m_TencentLoginResult.payToken;
            }
            return payToken;
        }
    }


    /// <summary>
    /// 获得角色等级信息
    /// </summary>
    /// <param name="pSender"></param>
    /// <returns></returns>
    object OnHandleRepCharacterInfo(object pSender)
    {
        // Character info arriving means the player is in the game, so polling restarts from the
        // first step.
        SetEnableCheckMoney();
        return null;
    }

    /// <summary>
    /// 当前获取的腾讯关联的余额
    /// </summary>
    int mCurrentTencentMoney
    {
        // Converts to and from ObscuredInt, so the rest of the class reads and compares a plain
        // int.
        get { return (int)mCacheCurrentTencentMoney; }
        set { mCacheCurrentTencentMoney = (ObscuredInt)value; }
    }

    

    /// <summary>
    /// 余额查询是否收到了
    /// </summary>
    public bool GetIsReceiveTencentMoney()
    {
        return mIsReceiveTencentMoney;
    }

    /// <summary>
    /// 获取当前腾讯钱币数量
    /// </summary>
    /// <returns></returns>
    public int GetCurrentTencentMoney()
    {
        return mCurrentTencentMoney;
    }
    object OnHandleRepTencentPay(object pSender)
    {
        // The sender is expected to be a TencentPayResult.
        TencentPayResult payResult = pSender as TencentPayResult;
        Debug.Log("腾讯购买结果:" + payResult.m_PayResult);
        // A result that needs a relogin only shows a confirm tip. BUY_RMB_END is not sent on this
        // path.
        if (payResult.m_NeedReLogin)
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("TENCENT_6"), new string[] { Localization.Get("UITIP_SUBMIT"),Localization.Get("UITIP_CANCEL") }, null, new UITipShowInfo.TipButtonClickCallBack(OnTipClickAuth), null, true, true));
        }
        else
        {
            switch (payResult.m_PayResult)
            {
                case PayResult.PAYRESULT_SUCC:
                    // Success restarts polling. When a later query sees a changed balance while
                    // this flag is set, it shows the arrival tip.
                    mIsFinishTencentPay = true;
                    SetEnableCheckMoney();
                    SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("TENCENT_7"), new string[] { Localization.Get("UITIP_OK") }, null, null, null, true, true));
                    break;
                case PayResult.PAYRESULT_CANCEL:
                    SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("TENCENT_8"), new string[] { Localization.Get("UITIP_OK") }, null, null, null, true, true));
                    break;
                case PayResult.PAYRESULT_PARAMERROR:
                    SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("TENCENT_9"), new string[] { Localization.Get("UITIP_OK") }, null, null, null, true, true));
                    break;
                case PayResult.PAYRESULT_ERROR:
                    SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("TENCENT_10"), new string[] { Localization.Get("UITIP_OK") }, null, null, null, true, true));
                    break;
                default:
                    SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("TENCENT_10"), new string[] { Localization.Get("UITIP_OK") }, null, null, null, true, true));
                    break;
            }
            // Every result that does not need a relogin ends the shop's purchase state, including
            // cancel and error.
            SendEvent(GameEvent.EventShop.BUY_RMB_END);
        }
        return null;
    }
    void OnTipClickAuth(int vIndex, object vUserInfo)
    {
        // Index 0 is the first button (submit). Cancel does nothing.
        if (vIndex == 0)
        {
            SendEvent(GameEvent.EventTencent.Event_Tencent_REQ_LOGIN_WITH_LOCAL_INFO);
        }
    }

    /// <summary>
    /// 重新登录
    /// </summary>
    /// <param name="pSender"></param>
    /// <returns></returns>
    object OnHandleReloginFinish(object pSender)
    {
        SetEnableCheckMoney();
        return null;
    }


    /// <summary>
    /// Used for both user change and disconnect. The old account's balance and flags must not carry
    /// over.
    /// </summary>
    object OnHandleLTotalLogout(object pSender)
    {
        SetDisableCheckMoney();
        return null;
    }

    public void SetEnableCheckMoney()
    {
        LogManager.Log("开始轮询查找是否到账");
        // Restarting at step 0 means a new payment or login always waits the first interval again,
        // even if a poll was already running.
        mCurrentCheckStep = 0;
        mIsStartCheck = true;
        SetNextCheckTime();
    }

    public void SetDisableCheckMoney()
    {
        LogManager.Log("停止轮询查找是否到账");
        mCurrentCheckStep = 0;
        mIsStartCheck = false;
        // Back to the unknown value, so the next account's first balance reply raises a change
        // event.
        mCurrentTencentMoney = -1;
        mIsFinishTencentPay = false;
        mIsReceiveTencentMoney = false;
    }

    void Update()
    {
        if (!mIsStartCheck)
        {
            return;
        }
        // The timer counts down once per frame, and only while polling is on.
        mCurrentTimer -= RealTime.deltaTime;

        if (mCurrentTimer <= 0)
        {
            // The request is sent first and the next interval is loaded after it. When the steps
            // run out, polling stops after this final request.
            CheckTime();
            SetNextCheckTime();
        }
    }

    void CheckTime()
    {
       
        ReqTencentMoney();
    }

    void SetNextCheckTime()
    {
        // Example with {5, 10, 30}: enabling loads 5 and step becomes 1. After 5 s it queries and
        // loads 10 (step 2). After 10 s it queries and loads 30 (step 3). After 30 s it queries,
        // then 3 >= 3 stops polling. That is three queries in total.
        if (mCurrentCheckStep >= mCheckTimeArray.Length)
        {
            mIsStartCheck = false;
            return;
        }
        mCurrentTimer = mCheckTimeArray[mCurrentCheckStep];
        mCurrentCheckStep++;
    }


    /// <summary>
    /// 查询腾讯余额
    /// </summary>
    public void ReqTencentMoney()
    {
        string pf = TencentUserDataMgr.Singleton().m_TencentLoginResult.pf;
        string pfKey = TencentUserDataMgr.Singleton().m_TencentLoginResult.pfKey;
        string zoneid = TencentUserDataMgr.Singleton().zoneid.ToString();
        string platform = GetPlatformID();

        // The openkey parameter carries the login accessToken. Values are inserted without URL
        // encoding.
        string url = string.Format("{0}/pp/tencent_balance?openid={1}&openkey={2}&paytoken={3}&pf={4}&pfkey={5}&zoneid={6}&channel={7}&platform={8}",
            mURL,
            TencentUserDataMgr.Singleton().m_TencentLoginResult.openId,
            TencentUserDataMgr.Singleton().m_TencentLoginResult.accessToken,
            m_PayToken,
            pf,
            pfKey,
            zoneid,
            TencentUserDataMgr.Singleton().m_Channel,
            platform);

        HttpRequest c = HttpRequest.Singleton();
        // Logs only the part before '?', so the query values (tokens, keys) stay out of the log.
        LogManager.Log(url.Split('?')[0]);
        c.GET(url, _ReqTencentMoneyInfo);
    }


    void _ReqTencentMoneyInfo(string url, string error, string reply, object userData)
    {
        // A transport error is shown to the player as raw text. The cached balance and the receive
        // flag stay as they were.
        if (error != null)
        {
            LogManager.Log("TencentPay error:" + error);
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), error, new string[] { Localization.Get("UITIP_OK") }, null, null, null, true, true));
            return;
        }
        // An empty body shows a generic tip and changes no state.
        if (reply == string.Empty)
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("PPHelper_2"), new string[] { Localization.Get("UITIP_OK") }, null, null, null, true, true));
            return;
        }

        LogManager.Log("TencentPay reply=" + reply);

        XmlDocument xmlDoc = new XmlDocument();
        // With no resolver, external references in the reply are not fetched while loading.
        xmlDoc.XmlResolver = null;
        xmlDoc.LoadXml(reply);
        // Expected shape: a belravel root with a state child that has value and balance
        // attributes. If there is no state element, nothing is updated.
        XmlNode RootNode = xmlDoc.SelectSingleNode("belravel");
        XmlNode node = RootNode.SelectSingleNode("state");
        XmlElement element = node as XmlElement;
        if (element != null)
        {
            string value = element.GetAttribute("value");
            string balance = element.GetAttribute("balance");
            // Any value other than "0" is a failure. It marks the balance as not received but
            // keeps the last cached amount.
            if (value != "0")
            {
                LogManager.Log("获取腾讯余额失败");
                mIsReceiveTencentMoney = false;
            }
            else
            {
                mIsReceiveTencentMoney = true;
                // The event fires only on a change. If the balance is unchanged, even after a
                // payment, no event and no arrival tip are sent, so the flag stays set for later
                // polls.
                if (mCurrentTencentMoney != int.Parse(balance))
                {
                    //更新腾讯金额
                    SendEvent(GameEvent.EventTencent.Event_Tencent_CHANGE_Money, int.Parse(balance));
                    if (mIsFinishTencentPay)
                    {
                        mIsFinishTencentPay = false;
                        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("TENCENT_30"), new string[] { Localization.Get("UITIP_OK") }, null, null, null, true, true));
                    }
                }
                // Parsed again and cached every time, so repeated equal replies are quiet
                // afterwards.
                mCurrentTencentMoney = int.Parse(balance);
                LogManager.Log("腾讯最新余额为:" + mCurrentTencentMoney);
            }
        }
    }

    protected override void RequestPayInfo(object arg)
    {
        ShopConfigInfo tempShopConfigInfo = DataConfigShop.Singleton().getShopConfigInfo((UInt32)arg);
        // The price in Tencent currency is ten times the configured value. For example, 6 needs
        // 60.
        uint tempNeedRMBCount = tempShopConfigInfo.Buy_Resource_Value * 10;
        // Compared as long, so the unknown balance -1 stays negative and always takes the recharge
        // branch.
        if (mCurrentTencentMoney >= (long)tempNeedRMBCount)
        {
            string showTips = string.Format(Localization.Get("SHOP_31"), tempShopConfigInfo.Buy_Resource_Value, tempShopConfigInfo.ShopName);
            // Enough balance: confirm a server purchase. The shop id (arg) is passed through as
            // user data.
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("COMMON_BUY"), showTips, new string[] { Localization.Get("UITIP_SUBMIT"), Localization.Get("UITIP_CANCEL") }, null, new UITipShowInfo.TipButtonClickCallBack(OnItemUITipButtonClicked), arg, true, true));
        }
        else
        {
            string showTips = string.Format(Localization.Get("TENCENT_24"), tempShopConfigInfo.ShopName, tempShopConfigInfo.Buy_Resource_Value);
            // Not enough balance: offer a recharge. The user data is the needed amount (60 in the
            // example), not the shop id.
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("COMMON_BUY"), showTips, new string[] { Localization.Get("UITIP_SUBMIT"), Localization.Get("UITIP_CANCEL") }, null, new UITipShowInfo.TipButtonClickCallBack(OnIAPUITipButtonClicked), tempNeedRMBCount, true, true));
        }
    }

    object OnHandleReqRechargeTencent(object pSender)
    {
        // A direct recharge always asks for a fixed amount of 1000.
        SendEvent(GameEvent.EventTencent.Event_Tencent_REQ_Pay, 1000);
        return null;
    }

    void OnItemUITipButtonClicked(int index, object vObj)
    {
        // The first button buys only if the app config allows in-app purchase. Any other choice
        // reports the purchase as not finished.
        if (index == 0 && DataConfigAppMaster.Singleton().m_Info.EnableIAP)
        {
            // vObj is the shop id from RequestPayInfo. It is passed on as the request's user data
            // so the reply handler can find the item.
            UInt32 id = (UInt32)vObj;
            LogManager.Log("向服务器购买:" + id);
            string url = GetPayURL(id);
            LogManager.Log("RequestPayInfo url=" + url.Split('?')[0]);
            HttpRequest c = HttpRequest.Singleton();
            c.GET(url, _RepTencentBuyItemInfo, id);
        }
        else
        {
            SendEvent(GameEvent.SysEvent.ACT_CARD_PAY_NOT_FINISHED);
        }
    }

    void OnIAPUITipButtonClicked(int index, object vObj)
    {
        if (index == 0 && DataConfigAppMaster.Singleton().m_Info.EnableIAP)
        {
            // Here vObj is the needed Tencent amount from RequestPayInfo, so "id" holds an amount,
            // not an item.
            UInt32 id = (UInt32)vObj;
            LogManager.Log("向腾讯充值:" + id);
            // Cleared before starting, so an earlier unconfirmed payment cannot trigger the
            // arrival tip.
            mIsFinishTencentPay = false;
            SendEvent(GameEvent.EventTencent.Event_Tencent_REQ_Pay, (int)id);
        }
        else
        {
            SendEvent(GameEvent.SysEvent.ACT_CARD_PAY_NOT_FINISHED);
        }
    }

    protected override string GetPayURL(object arg)
    {
        string gameCheck = GlobalCacheValueManager.gameCheck;
        string pf = TencentUserDataMgr.Singleton().m_TencentLoginResult.pf;
        string pfKey = TencentUserDataMgr.Singleton().m_TencentLoginResult.pfKey;
        string zoneid = TencentUserDataMgr.Singleton().zoneid.ToString();
        string payItem = string.Empty;//这条不参与md5计算
        string appRemark = string.Empty;//这条不参与md5计算

        // arg must be a boxed UInt32 shop id. Its decimal text feeds GetPayAuth.
        string payItemNumString = ((UInt32)arg).ToString();
        string vDevKey = GetPayAuth(payItemNumString);
        string vTimeStamp = IxvoNo_Base.GetTimeStamp();
        string vSecretKey = "YOUR_PAY_SECRET_KEY";
        // The verify value is the MD5 of gameCheck, the auth value, the timestamp and the fixed
        // key, concatenated in that order. The same timestamp is sent as the time parameter.
        string vMD5Key = TextEncode.Convert.MD5ByString(gameCheck + vDevKey + vTimeStamp + vSecretKey);

        string userid = DataUserManager.Singleton().GetUserInfo().ID.ToString();


        string platformid = IxvoNoDef.GetPlatform().ToString();

        // Logs only whether gameCheck is set, never its value.
        Debug.Log("Pay Game Check set:" + !string.IsNullOrEmpty(GlobalCacheValueManager.gameCheck));

        // The platform value here comes from IxvoNoDef.GetPlatform(), while the balance query uses
        // GetPlatformID().
        string url = string.Format("{0}/pp/tencent_pay?auth={1}&verify={2}&openid={3}&openkey={4}&paytoken={5}&pf={6}&pfkey={7}&zoneid={8}&payItem={9}&appRemark={10}&channel={11}&platform={12}&time={13}&roleID={14}",
            mURL,
            vDevKey,
            vMD5Key,
            TencentUserDataMgr.Singleton().m_TencentLoginResult.openId,
            TencentUserDataMgr.Singleton().m_TencentLoginResult.accessToken,
            m_PayToken,
            pf,
            pfKey,
            zoneid,
            payItem,
            appRemark,
            TencentUserDataMgr.Singleton().m_Channel,
            platformid,
            vTimeStamp,
            userid);
        return url;
    }



    void _RepTencentBuyItemInfo(string url, string error, string reply, object userData)
    {
        // Error and empty-reply handling match the balance reply. Neither path touches the cached
        // balance.
        if (error != null)
        {
            LogManager.Log("TencentPay error:" + error);
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), error, new string[] { Localization.Get("UITIP_OK") }, null, null, null, true, true));
            return;
        }
        if (reply == string.Empty)
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("PPHelper_2"), new string[] { Localization.Get("UITIP_OK") }, null, null, null, true, true));
            return;
        }

        LogManager.Log("TencentPay reply=" + reply);

        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.XmlResolver = null;
        xmlDoc.LoadXml(reply);
        XmlNode RootNode = xmlDoc.SelectSingleNode("belravel");
        XmlNode node = RootNode.SelectSingleNode("state");
        XmlElement element = node as XmlElement;
        if (element != null)
        {
            string value = element.GetAttribute("value");
            string balance = element.GetAttribute("balance");
            // userData is the shop id passed by OnItemUITipButtonClicked, used only to name the
            // item in the tip.
            ShopConfigInfo tempConfigInfo = DataConfigShop.Singleton().getShopConfigInfo((UInt32)userData);
            if (value != "0")
            {
                string showTips = string.Format(Localization.Get("TENCENT_27"), tempConfigInfo.ShopName);
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), showTips, new string[] { Localization.Get("UITIP_OK") }, null, null, null, true, true));
            }
            else
            {
                // On success the reply carries the balance after the purchase. The cache and the
                // change event follow the same rule as a balance query, but no pay flag is
                // involved.
                if (mCurrentTencentMoney != int.Parse(balance))
                {
                    //更新腾讯金额
                    SendEvent(GameEvent.EventTencent.Event_Tencent_CHANGE_Money, int.Parse(balance));
                }
                mCurrentTencentMoney = int.Parse(balance);
                LogManager.Log("腾讯最新余额为:" + mCurrentTencentMoney);
                string showTips = string.Format(Localization.Get("TENCENT_23"), tempConfigInfo.ShopName);
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), showTips, new string[] { Localization.Get("UITIP_OK") }, null, null, null, true, true));
            }
        }
    }
}
