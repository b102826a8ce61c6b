/*
 * Builds the list of game servers from XML elements or from server result records, groups them
 * into pages by area ID, and marks which servers the account has played, used recently or had
 * recommended. InitPlayedServer, InitCloseServer and InitRecommendServer must fill their ID lists
 * before InitServerInfo runs, because InitServerInfo reads those lists to set flags on the nodes
 * it has just built. Lookups by page index, area ID or server ID scan the page list in order.
 * IsCanEnter decides from a node's flags and state whether a login may go ahead, and it can raise
 * a localized tip event.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// One selectable server. Either constructor fills it, and any flag a constructor leaves unset
/// keeps its default of false, zero or null.
/// </summary>
public class DataServerNodeInfo
{
    public string ServerName;
    public string ServerIP;
    public string ServerPort;
    /// <summary>
    /// IsCanEnter admits state 0, treats state 1 as maintenance and rejects any other value with
    /// the closed hint.
    /// </summary>
    public int ServerState;
    public bool AlreadyLogin;//服务器是否已登录
    public bool IsFull;//服务器是否爆满

    public bool IsRecommend;//是否是推荐服务器
    public string Msg;//服务器状态信息

    public bool IsMerged;//是否合服
    public bool IsHot;//是否火爆
    public bool IsNew;//是否新开

    public int AreaID;//大区ID
    public string AreaName;//大区名字

    /// <summary>
    /// ID lookups test whether this list contains the ID, so a node matches any of its IDs. Each
    /// constructor adds exactly one.
    /// </summary>
    public List<uint> ServerID = new List<uint>();//一个服务器可能包含了多个ID
    
    /// <summary>
    /// The serverRealmID and status attributes go through uint.Parse and int.Parse. GetAttribute
    /// returns an empty string for an absent attribute, so a missing or non-numeric value throws
    /// FormatException.
    /// </summary>
    public DataServerNodeInfo(XmlElement Target)
    {
        ServerID.Add(uint.Parse(Target.GetAttribute("serverRealmID")));
        ServerName = Target.GetAttribute("serverName");
        ServerState = int.Parse(Target.GetAttribute("status"));
        Msg = Target.GetAttribute("error_msg");
        ServerIP = Target.GetAttribute("ip");
        ServerPort = Target.GetAttribute("port");

        if (Target.HasAttribute("create_user_flag"))//零号地服务使用，用于判断是否满了，1可以注册，0不能
            IsFull = Target.GetAttribute("create_user_flag") == "0";

        // The optional flags compare against one exact string, so any other value leaves the flag
        // false, and an absent attribute leaves the default.
        if (Target.HasAttribute("mergedArea"))
            IsMerged = Target.GetAttribute("mergedArea") == "1";

        if (Target.HasAttribute("hotType"))
            IsHot = Target.GetAttribute("hotType") == "1";

        if (Target.HasAttribute("newType"))
            IsNew = Target.GetAttribute("newType") == "1";

        if (Target.HasAttribute("newType"))
            IsNew = Target.GetAttribute("newType") == "1";

        // area_id is parsed only when present. Otherwise AreaID stays 0, and all such nodes share
        // one page in AddServerNodeToPage.
        if (Target.HasAttribute("area_id"))
            AreaID = int.Parse(Target.GetAttribute("area_id"));
        if (Target.HasAttribute("area_name"))
            AreaName = Target.GetAttribute("area_name");
    }
    /// <summary>
    /// Maps a single numeric status onto one flag or one ServerState, so a record carries at most
    /// one of hot, recommended, new, merged or full. For example, status 5 sets ServerState to 1
    /// and leaves every flag false, while status 1 sets IsHot and leaves ServerState at 0. Codes
    /// outside 0 to 8 change nothing.
    /// </summary>
    public DataServerNodeInfo(ServerResultData data)
    {
        ServerID.Add(uint.Parse(data.id));
        ServerName = data.name;
        int iStatus = int.Parse(data.status);
        switch (iStatus)
        {
            case 0:
                break;
            case 1:
                IsHot = true;
                break;
            case 2:
                IsRecommend = true;
                break;
            case 3:
                IsNew = true;
                break;
            case 4:
                ServerState = 0;
                break;
            case 5:
                ServerState = 1;
                break;
            case 6:
                ServerState = 2;
                break;
            case 7:
                IsMerged = true;
                break;
            case 8:
                IsFull = true;
                break;
        }
        // AreaID is not set here, so nodes from this constructor stay at area 0 and share a page
        // unless AreaID is assigned afterwards.
        AreaName = data.area;
        // Any positive role count marks the server as played, independent of the marking that
        // InitServerInfo does later.
        AlreadyLogin = data.role > 0;
    }
}

/// <summary>
/// One page of the server list: the nodes that share an AreaID, with a PageIndex fixed when the
/// page is created.
/// </summary>
public class DataServerPageInfo
{
    public int PageIndex;
    public int AreaID;
    public string AreaName;
    public List<DataServerNodeInfo> ServerNodeList = new List<DataServerNodeInfo>();
}

/// <summary>
/// Unity component that holds the current server list. Singleton returns the instance recorded in
/// Awake, so it returns null until this component has awoken.
/// </summary>
public class DataUserServerInfo:DataUserBase
{
    private static DataUserServerInfo m_Interface;

    public DataUserServerInfo()
    { }

    public static DataUserServerInfo Singleton()
    {
        return m_Interface;
    }

    private List<uint> mUserPlayedServer = new List<uint>();//记录当前帐号玩过的服务器
    private List<uint> mClosePlayServer = new List<uint>();//记录最近使用过的服务器
    private List<uint> mRecommendServer = new List<uint>();//记录推荐服务器
    /// <summary>
    /// Rebuilt by InitServerInfo. Every ID, area and page lookup walks this list, so the getters
    /// return nothing useful before it is filled.
    /// </summary>
    private List<DataServerPageInfo> mServerInfo = new List<DataServerPageInfo>();//每一页的服务器信息
    /// <summary>
    /// Holds nodes resolved from mClosePlayServer, in that list's order. IDs with no matching node
    /// are dropped.
    /// </summary>
    private List<DataServerNodeInfo> mCloseInfo = new List<DataServerNodeInfo>();//最近使用的服务器信息


    void Awake()
    {
        m_Interface = this;
    }

    /// <summary>
    /// Appends the node to the first page with the same AreaID, or opens a new page whose PageIndex
    /// is the page count before it. Indices therefore run 0, 1, 2 in the order each area first
    /// appears. Example: nodes with areas 5, 3, 5 give page 0 for area 5 with two nodes and page 1
    /// for area 3. A page takes its AreaName from the first node of its area.
    /// </summary>
    private void AddServerNodeToPage(DataServerNodeInfo Target)
    {
        for (int i = 0; i < mServerInfo.Count; i++)
        {
            if (mServerInfo[i].AreaID == Target.AreaID)
            {
                mServerInfo[i].ServerNodeList.Add(Target);
                return;
            }
        }

        DataServerPageInfo vInfo = new DataServerPageInfo();
        vInfo.PageIndex = mServerInfo.Count;
        vInfo.AreaID = Target.AreaID;
        vInfo.AreaName = Target.AreaName;
        vInfo.ServerNodeList.Add(Target);
        mServerInfo.Add(vInfo);
    }

    /// <summary>
    /// 初始化服务器信息
    /// </summary>
    /// <param name="Index"></param>
    /// <param name="Target"></param>
    public void InitServerInfo(int Index, List<DataServerNodeInfo> Target)
    {
        //1:服务器信息
        mServerInfo.Clear();
        // The recent list is cleared along with the pages because it holds nodes from the previous
        // list. Each call rebuilds both from scratch, so a repeated call does not duplicate pages.
        mCloseInfo.Clear();
        for (int i = 0; i < Target.Count; i++)
            AddServerNodeToPage(Target[i]);

        //2:
        //标记已登录服务器
        for (int i = 0; i < mUserPlayedServer.Count; i++)
        {
            // Marking only reaches the nodes just built, so the played, recent and recommended ID
            // lists must already be set. A played ID with no node is logged as an error and
            // skipped.
            DataServerNodeInfo vInfo = GetServerNodeInfoWithID(mUserPlayedServer[i]);
            if (vInfo != null)
            {
                vInfo.AlreadyLogin = true;
            }
            else
            {
                UnityEngine.Debug.LogError("用户已玩服务器中查找不到ID:" + mUserPlayedServer[i]);
            }
        }

        for (int i = 0; i < mClosePlayServer.Count; i++)
        {
            // Unlike the played and recommended passes, an unknown recent ID is skipped without a
            // log.
            DataServerNodeInfo vInfo = GetServerNodeInfoWithID(mClosePlayServer[i]);
            if (vInfo != null)
            {
                mCloseInfo.Add(vInfo);
            }
        }

        //标记推荐服务器
        for (int i = 0; i < mRecommendServer.Count; i++)
        {
            DataServerNodeInfo vReco = GetServerNodeInfoWithID(mRecommendServer[i]);
            if (vReco != null)
            {
                // IsRecommend is only ever set to true here, so a node also keeps any
                // recommendation its constructor gave it.
                vReco.IsRecommend = true;
            }
            else
            {
                UnityEngine.Debug.LogError("推荐服务器中查找不到ID:" + mRecommendServer[i]);
            }
        }
    }

    /// <summary>
    /// 初始化已玩的服务器
    /// </summary>
    /// <param name="ServerStr"></param>
    public void InitPlayedServer(string ServerStr)
    {
        // The list is cleared before the empty check, so a null or empty string leaves no played
        // servers. Each comma-separated piece goes through uint.Parse, so an empty piece, as from
        // a trailing comma, throws. A repeated ID is logged and kept once, in first-seen order.
        mUserPlayedServer.Clear();
        if (string.IsNullOrEmpty(ServerStr))
            return;

        string[] vID = ServerStr.Split(',');
        for (int i = 0; i < vID.Length; i++)
        {
            if (mUserPlayedServer.Contains(uint.Parse(vID[i])))
            {
                UnityEngine.Debug.LogError("已拥有角色的服务器ID已经包含:" + uint.Parse(vID[i]));
                continue;
            }

            mUserPlayedServer.Add(uint.Parse(vID[i]));
        }
    }

    /// <summary>
    /// 初始化最近使用的服务器
    /// </summary>
    /// <param name="ServerStr"></param>
    public void InitCloseServer(string ServerStr)
    {
        // Same parsing as InitPlayedServer. The order kept here becomes the order of
        // GetClosePlayServer after the next InitServerInfo.
        mClosePlayServer.Clear();
        if (string.IsNullOrEmpty(ServerStr))
            return;

        string[] vID = ServerStr.Split(',');
        for (int i = 0; i < vID.Length; i++)
        {
            if (mClosePlayServer.Contains(uint.Parse(vID[i])))
            {
                UnityEngine.Debug.LogError("最近使用的服务器ID已经包含:" + uint.Parse(vID[i]));
                continue;
            }

            mClosePlayServer.Add(uint.Parse(vID[i]));
        }
    }

    /// <summary>
    /// 初始化推荐服务器
    /// </summary>
    /// <param name="ServerStr"></param>
    public void InitRecommendServer(string ServerStr)
    {
        // Same parsing again. Order matters here because GetRecommendServer uses only the first
        // ID.
        mRecommendServer.Clear();
        if (string.IsNullOrEmpty(ServerStr))
            return;

        string[] vID = ServerStr.Split(',');
        for (int i = 0; i < vID.Length; i++)
        {
            if (mRecommendServer.Contains(uint.Parse(vID[i])))
            {
                UnityEngine.Debug.LogError("推荐的服务器ID已经包含:" + uint.Parse(vID[i]));
                continue;
            }

            mRecommendServer.Add(uint.Parse(vID[i]));
        }
    }


    /// <summary>
    /// 所有服务器的信息,标记服务器是否已登录
    /// </summary>
    /// <returns></returns>
    public List<DataServerPageInfo> GetServerInfo()
    {
        // Returns the live list rather than a copy, so changes a caller makes also change this
        // component's state.
        return mServerInfo;
    }

    /// <summary>
    /// 所有最近使用的服务器
    /// </summary>
    /// <returns></returns>
    public List<DataServerNodeInfo> GetClosePlayServer()
    {
        // Also the live list. It stays empty until InitServerInfo has run.
        return mCloseInfo;
    }

    /// <summary>
    /// 通过大区ID 获取页索引.
    /// </summary>
    /// <param name="AreaID"></param>
    /// <returns></returns>
    public int GetPageIndexWithAreaID(int AreaID)
    {
        for (int i = 0; i < mServerInfo.Count; i++)
        {
            if (mServerInfo[i].AreaID == AreaID)
                return mServerInfo[i].PageIndex;
        }

        // Returns 0 when no page has the area, which looks the same as the first page.
        // GetPageIndexWithServerID returns -1 instead.
        return 0;
    }

    /// <summary>
    /// 获取推荐服务器,只获取第一个
    /// </summary>
    /// <returns></returns>
    public DataServerNodeInfo GetRecommendServer()
    {
        if (mRecommendServer.Count > 0)
        {
            // Resolves only the first recommended ID. It returns null if the list is empty or that
            // ID has no node, even when a later ID would match.
            return GetServerNodeInfoWithID(mRecommendServer[0]);
        }
        return null;
    }

    /// <summary>
    /// 获取服务器节点列表
    /// </summary>
    /// <param name="PageInfex"></param>
    /// <returns></returns>
    public List<DataServerNodeInfo> GetServerNodeListWithPageIndex(int PageInfex)
    {
        for (int i = 0; i < mServerInfo.Count; i++)
        {
            if (mServerInfo[i].PageIndex == PageInfex)
                return mServerInfo[i].ServerNodeList;
        }

        // Returns null when no page has the index, so callers must check before iterating.
        return null;
    }

    /// <summary>
    /// 通过ID 获取服务器节点信息
    /// </summary>
    /// <param name="ServerID"></param>
    /// <returns></returns>
    public DataServerNodeInfo GetServerNodeInfoWithID(uint ServerID)
    {
        // Scans pages, then nodes, in order and returns the first node whose ID list contains the
        // value. If two nodes share an ID, the one on the earlier page wins.
        for (int i = 0; i < mServerInfo.Count; i++)
        {
            for (int j = 0; j < mServerInfo[i].ServerNodeList.Count; j++)
            {
                if (mServerInfo[i].ServerNodeList[j].ServerID.Contains(ServerID))
                    return mServerInfo[i].ServerNodeList[j];
            }
        }

        return null;
    }

    /// <summary>
    /// 通过页码获取一页的数据
    /// </summary>
    /// <param name="PageInfex"></param>
    /// <returns></returns>
    public DataServerPageInfo GetServerNodeWithPageIndex(int PageInfex)
    {
        for (int i = 0; i < mServerInfo.Count; i++)
        {
            if (mServerInfo[i].PageIndex == PageInfex)
                return mServerInfo[i];
        }

        return null;
    }

    /// <summary>
    /// 通过服务器ID 获取服务器页码
    /// </summary>
    /// <param name="ServerID"></param>
    /// <returns></returns>
    public int GetPageIndexWithServerID(uint ServerID)
    {
        for (int i = 0; i < mServerInfo.Count; i++)
        {
            for (int j = 0; j < mServerInfo[i].ServerNodeList.Count; j++)
            {
                if (mServerInfo[i].ServerNodeList[j].ServerID.Contains(ServerID))
                    return mServerInfo[i].PageIndex;
            }
        }

        // -1 means the ID was not found, unlike the 0 fallback of GetPageIndexWithAreaID.
        return -1;
    }

    /// <summary>
    /// Returns true if any node on the given page is marked played. It returns false both for a
    /// page with no played node and for an index that matches no page.
    /// </summary>
    public bool GetPageServerAlreadyLogin(int PageInfex)
    {
        for (int i = 0; i < mServerInfo.Count; i++)
        {
            if (mServerInfo[i].PageIndex == PageInfex)
            {
                for (int j = 0; j < mServerInfo[i].ServerNodeList.Count; j++)
                {
                    if (mServerInfo[i].ServerNodeList[j].AlreadyLogin)
                        return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// The checks run in order. A full server blocks only accounts that have not played it. State 0
    /// then admits, state 1 admits only when the global white-list flag is set and otherwise shows
    /// HintMsg, and any other state shows the closed hint. Example: IsFull true, IsAlreadyLogin
    /// true, ServerState 1 and the flag false return false with HintMsg. ShowWarning controls only
    /// whether tips are sent, never the result.
    /// </summary>
    public bool IsCanEnter(bool ShowWarning, bool IsFull, bool IsAlreadyLogin, int ServerState, string HintMsg)
    {
        if (IsFull && !IsAlreadyLogin)
        {
            if (ShowWarning)
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP,
                    new UITipShowInfo(Localization.Get("UITIP_HINT"),
                                                   Localization.Get("SERVER_HINT_FULL"),
                                                   new string[] { Localization.Get("UITIP_SUBMIT") }));
            return false;
        }

        if (ServerState == 1)//维护
        {
            // The white-list flag bypasses only maintenance. It does not override the full check
            // above.
            if (GlobalCacheValueManager.whiteListFlag)
                return true;

            if (ShowWarning)
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP,
                   new UITipShowInfo(Localization.Get("UITIP_HINT"),
                                                  HintMsg,
                                                  new string[] { Localization.Get("UITIP_SUBMIT") }));
            return false;
        }
        else if (ServerState == 0)
        {
            return true;
        }

        if (ShowWarning)
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP,
                 new UITipShowInfo(Localization.Get("UITIP_HINT"),
                                                Localization.Get("SERVER_HINT_CLOSE"),
                                                new string[] { Localization.Get("UITIP_SUBMIT") }));
        return false;
    }
}
