/*
 * Keeps the player's Tencent login state and a map of friend profiles, both built by parsing
 * strings from the platform bridge. Fields inside one record are separated by "|||" and records by
 * "---". PersonInfoParse fills m_OpenId2PersonInfo, and the login, normal, pay and wakeup parsers
 * each turn one record into a result object. When the query-user-info event arrives for the first
 * time, the openIds gathered so far are sent to IxvoNoThirdParty to request friend details. Awake
 * must run first, because it sets the singleton and creates the login result that m_Platform,
 * m_Channel and ClearLoginInfo read.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;

[ExecuteInEditMode]
public class TencentUserDataMgr : Controller
{
    private static TencentUserDataMgr m_Instance;
    public PersonInfo m_PersonInfo;
    public TencentLoginResult m_TencentLoginResult;
    public TencentPayResult m_TencentPayResult;
    /// <summary>
    /// Set once on the first query-user-info event and never reset in this class, so later events,
    /// even after Clear, send no further request.
    /// </summary>
    private bool m_ReqUserIdFromOpenIded = false;

    //分割开好友get出来的字符串各个属性的分隔符 ||||
    public static string KSPERATOR = "[|][|][|]";
    //分割每个朋友数据的分隔符
    public static string KSPERATORArray = "---";
    public static TencentUserDataMgr Singleton()
    {
        return m_Instance;
    }
    void Awake()
    {
        m_Instance = this;
        m_TencentLoginResult = new TencentLoginResult();
    }

    /// <summary>
    /// Keyed by openId, which is also stored in each value.
    /// </summary>
    public Dictionary<string, PersonInfo> m_OpenId2PersonInfo = new Dictionary<string, PersonInfo>();
    public List<string> GetOpenIdList()
    {
        List<string> vOpenIdList = new List<string>();
        foreach (PersonInfo vPersoninfo in m_OpenId2PersonInfo.Values)
        {
            vOpenIdList.Add(vPersoninfo.openId);
        }
        return vOpenIdList;
    }

    /// <summary>
    /// Checks only whether the openId was parsed into the map. The PersonInfo.isFriend field is not
    /// consulted.
    /// </summary>
    public bool IsFriend(string vOpenId)
    {
        return m_OpenId2PersonInfo.ContainsKey(vOpenId);
    }

    public int zoneid = 1;
    public EPlatform m_Platform
    {
        get { return m_TencentLoginResult.m_Platform; }
    }
    public string m_Channel
    {
        get
        {
            // Weixin maps to "wechat", and QQ and every other platform fall back to "qq".
            switch (m_TencentLoginResult.m_Platform)
            {
                case EPlatform.ePlatform_QQ:
                    return "qq";
                case EPlatform.ePlatform_Weixin:
                    return "wechat";
                default: return "qq";
            }
        }
    }
    public void Clear()
    {
        // Empties only the friend map. m_PersonInfo and the login result are kept.
        m_OpenId2PersonInfo.Clear();
    }

	void Start () {
	
	}
	
	void Update () {

    }

    void OnEnable()
    {
        RegistEvent(GameEvent.EventTencent.Event_Tencent_REP_QUERY_USERINFO, OnHandleTencentRepQueryUserInfo);
    }

    void OnDisable()
    {
        UnRegistEvent(GameEvent.EventTencent.Event_Tencent_REP_QUERY_USERINFO, OnHandleTencentRepQueryUserInfo);
    }

    public void PersonInfoParse(string vStr)
    {
        // Each piece between "---" separators is one person record. Empty pieces, such as one
        // after a trailing separator, are skipped below.
        string[] ArrayDatas = Regex.Split(vStr, KSPERATORArray, RegexOptions.IgnoreCase);
        if (ArrayDatas.Length == 0)
        {
            ArrayDatas = new string[] { vStr };
        }

        PersonInfo vPersoninfo = null;
        foreach (string data in ArrayDatas)
        {
            if (string.IsNullOrEmpty(data))
            {
                continue;
            }

            // Example: "nick||||||f" splits into "nick", "" and "f", giving nickName nick, no
            // openId and gender f.
            string[] resultArray = Regex.Split(data, KSPERATOR, RegexOptions.ExplicitCapture);
            int i = 0;

            vPersoninfo = new PersonInfo();

            foreach (string result in resultArray)
            {
                // An empty field still advances the index, so later fields stay in their positions
                // and the matching member keeps its default.
                if (string.IsNullOrEmpty(result))
                {
                    i++;
                    continue;
                }
                // Positions 0 to 9 map to the PersonInfo members in order. Any extra position is
                // only logged.
                switch (i++)
                {
                    case 0:
                        vPersoninfo.nickName = result;
                        break;
                    case 1:
                        vPersoninfo.openId = result;
                        break;
                    case 2:
                        vPersoninfo.gender = result;
                        break;
                    case 3:
                        vPersoninfo.pictureSmall = result;
                        break;
                    case 4:
                        vPersoninfo.pictureMiddle = result;
                        break;
                    case 5:
                        vPersoninfo.pictureLarge = result;
                        break;
                    case 6:
                        vPersoninfo.isFriend = result == "true" ? true : false;
                        break;
                    case 7:
                        vPersoninfo.distance = float.Parse(result);
                        break;
                    case 8:
                        vPersoninfo.lang = result;
                        break;
                    case 9:
                        vPersoninfo.country = result;
                        break;
                    default:
                        LogManager.Log("i:" + i + " haven't handle");
                        break;
                }
            }

            if (vPersoninfo != null)
            {
                // A later record with the same openId replaces the earlier one.
                m_OpenId2PersonInfo[vPersoninfo.openId] = vPersoninfo;
            }
        }
        // With a single record, that record also becomes m_PersonInfo. With more records,
        // m_PersonInfo keeps its earlier value.
        if (ArrayDatas.Length == 1)
        {
            m_PersonInfo = vPersoninfo;
        }
        foreach (PersonInfo vInfo in m_OpenId2PersonInfo.Values)
        {
            LogManager.Log("openId:" + vInfo.openId + " name:" + vInfo.nickName);
        }
    }

    public TencentLoginResult TencentLoginResultInfoParse(string vStr)
    {
        string[] resultArray = Regex.Split(vStr, KSPERATOR, RegexOptions.IgnoreCase);
        // The length check only logs, so a string with fewer than nine fields still reaches the
        // indexing below and throws there. Extra fields are ignored.
        if (resultArray.Length != 9)
        {
            Debug.LogError("resultArray.Length  != 9 :" + resultArray.Length);
        }

        // The same m_TencentLoginResult instance is updated and returned each time, so every
        // caller holding it sees later logins.
        m_TencentLoginResult.m_Platform = (EPlatform)int.Parse(resultArray[0]);
        m_TencentLoginResult.m_Flag = (TencentFlag)int.Parse(resultArray[1]);
        m_TencentLoginResult.m_Description = resultArray[2];
        m_TencentLoginResult.openId = resultArray[3];
        m_TencentLoginResult.pf = resultArray[4];
        m_TencentLoginResult.pfKey = resultArray[5];
        m_TencentLoginResult.accessToken = resultArray[6];
        m_TencentLoginResult.payToken = resultArray[7];
        m_TencentLoginResult.refreshToken = resultArray[8];
        // Only platform, flag, description, openId and pf are logged, not the tokens.
        LogManager.Log("m_Platform:" + m_TencentLoginResult.m_Platform + " \nm_Flag:" + m_TencentLoginResult.m_Flag + " \nm_Description:" + m_TencentLoginResult.m_Description +
            " \nopenId:" + m_TencentLoginResult.openId + " \npf:" + m_TencentLoginResult.pf);
        return m_TencentLoginResult;
    }

    public TencentNormalResult TencentNormalResultInfoParse(string vStr)
    {
        string[] resultArray = Regex.Split(vStr, KSPERATOR, RegexOptions.IgnoreCase);
        if (resultArray.Length != 3)
        {
            Debug.LogError("resultArray.Length  != 3 :" + vStr);
        }

        // Unlike the login and pay parsers, this returns a new object on every call.
        TencentNormalResult vTencentNormalResult = new TencentNormalResult();
        vTencentNormalResult.m_Platform = (EPlatform)int.Parse(resultArray[0]);
        vTencentNormalResult.m_Flag = (TencentFlag)int.Parse(resultArray[1]);
        vTencentNormalResult.m_Description = resultArray[2];
        LogManager.Log("m_Platform:" + vTencentNormalResult.m_Platform + " m_Flag:" + vTencentNormalResult.m_Flag + " m_Description:" + vTencentNormalResult.m_Description);
        return vTencentNormalResult;
    }

    public TencentPayResult TencentPayResultInfoParse(string vStr)
    {
        string[] resultArray = Regex.Split(vStr, KSPERATOR, RegexOptions.IgnoreCase);
        if (resultArray.Length != 4)
        {
            Debug.LogError("resultArray.Length  != 4 :" + vStr);
        }

        // Created on first use and then reused, like the login result.
        if (m_TencentPayResult == null)
        {
            m_TencentPayResult = new TencentPayResult();
        }

        m_TencentPayResult.m_PayResult = (PayResult)int.Parse(resultArray[0]);
        m_TencentPayResult.m_Description = resultArray[1];
        m_TencentPayResult.m_NeedReLogin = resultArray[2] == "0" ? false : true;
        m_TencentPayResult.m_SaveNum = uint.Parse(resultArray[3]);
        LogManager.Log("m_PayResult:" + m_TencentPayResult.m_PayResult + " m_Description:" + m_TencentPayResult.m_Description + " m_NeedReLogin:" + m_TencentPayResult.m_NeedReLogin + " m_SaveNum:" + m_TencentPayResult.m_SaveNum);
        return m_TencentPayResult;
    }

    public WakeupRet TencentWakeupResultInfoParse(string vStr)
    {
        WakeupRet vWakeupRet = new WakeupRet();
        string[] resultArray = Regex.Split(vStr, KSPERATOR, RegexOptions.IgnoreCase);
        
        // Fewer than five fields leave the returned WakeupRet at its defaults after logging. Extra
        // fields are ignored.
        if (resultArray.Length >= 5)
        {
            vWakeupRet.flag = (TencentFlag)int.Parse(resultArray[0]);
            vWakeupRet.platform = (EPlatform)int.Parse(resultArray[1]);
            vWakeupRet.media_tag_name = resultArray[2];
            vWakeupRet.open_id = resultArray[3];
            vWakeupRet.desc = resultArray[4];
        }
        else
        {
            Debug.LogError("resultArray len:" + resultArray.Length + " < 5");
        }
        
        return vWakeupRet;
    }

    private object OnHandleTencentRepQueryUserInfo(object arg)
    {
        LogManager.Log("OnHandleTencentRepQueryUserInfo:" + m_ReqUserIdFromOpenIded);
        if (!m_ReqUserIdFromOpenIded)
        {
            m_ReqUserIdFromOpenIded = true;
            // Requests details for whatever friends PersonInfoParse has collected by now. If it
            // has not run, the list is empty.
            List<string> vList = GetOpenIdList();
            IxvoNoThirdParty.Singleton().ReqFriendsInfoDetail(ReqFriendsInfoDetailType.ReqFriendsInfoDetailType_Players,vList.ToArray() );
        }
        return null;
    }

    public void ClearLoginInfo()
    {
        // Blanks the login strings but keeps the object, so m_Platform and m_Channel still report
        // the last platform.
        m_TencentLoginResult.Clear();
    }
}
