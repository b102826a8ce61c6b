/*
 * Caches the player's friends, players from the global career ranking, and name and picture data
 * for other players, all filled by server and platform events that are registered in OnEnable. The
 * handlers build FriendInfo rows into dictionaries and set dirty flags, and getters such as
 * GetFriends and GetGlobalPlayerCarrerList rebuild their cached lists only while those flags are
 * set. Looking up an unknown player queues its id; once the level-init-finished event has set
 * sceneFinish, queued ids are sent as batched global-data requests. A two-second timer refreshes
 * each friend's present timer and ages out queued ids, and SetIsInit(false) or a user change
 * clears the caches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static zenvodor.protocol.ss2c;
using zenvodor.app.unit;
using zenvodor.protocol;

public class FriendsDataManager : DataUserBase
{
  /// <summary>
  /// Instance returns the most recently constructed manager and stays null until one exists;
  /// FriendInfo's first constructor calls Instance.GetBigRewardScore, so a manager must be built
  /// before friend rows are made from server data.
  /// </summary>
  public FriendsDataManager()
  {
    m_instance = this;
  }
  
  #region 成员
  private static FriendsDataManager m_instance = null;
  //将本身数据整理出来，不直接暴露数据
  public static FriendsDataManager Instance
  {
    get{ return m_instance; }
  }
  /// <summary>
  /// Global player rows keyed by char id, filled only by OnHandleGlobalNameList, which keeps the
  /// first row stored for an id; SetIsInit does not clear this, and only OnHandleLTotalLogout does.
  /// </summary>
  private Dictionary<uint, playerGlobalData> m_playerDic = new Dictionary<uint , playerGlobalData>();
  /// <summary>
  /// Ids queued by the lookup helpers; UpdateFriendTime counts each entry's RemoveTime down and
  /// drops the entry at zero, after which a later lookup can queue the same id again.
  /// </summary>
  private Dictionary<uint, ReqPlayerInfoStruct> m_playerReqDic = new Dictionary<uint , ReqPlayerInfoStruct>();
  
  /// <summary>
  /// Friend rows keyed by char_idx; once the friend list has finished loading it also holds the
  /// player's own row, so counts taken from it include self.
  /// </summary>
  public Dictionary<uint, FriendInfo> m_friendsDic = new Dictionary<uint, FriendInfo>();
  
  /// <summary>
  /// Career-ranking rows keyed by char_idx; these players need not be friends.
  /// </summary>
  private Dictionary<uint, FriendInfo> m_globalPlayerCarrerDic = new Dictionary<uint, FriendInfo>();  
  /// <summary>
  /// Merged result of GetGlobalPlayerCarrerList, with friends first and then career players who are
  /// not friends.
  /// </summary>
  private List<FriendInfo> m_globalPlayerCarrerList = new List<FriendInfo>();

  private Dictionary<uint, TencentUserInfoDetail> m_txFriendsDic = new Dictionary<uint, TencentUserInfoDetail>();
  private FriendInfo m_selfInfo;
  /// <summary>
  /// Cached list returned by GetFriends; callers receive this same object, which is cleared and
  /// refilled on the next rebuild.
  /// </summary>
  private List<FriendInfo> m_friendList = new List<FriendInfo>();
  /// <summary>
  /// Dirty flag for m_friendList; GetFriends rebuilds only while it is true and then resets it.
  /// </summary>
  private bool isChange = true;
  /// <summary>
  /// Set when friend membership may have changed, so that GetGlobalPlayerCarrerList merges again.
  /// </summary>
  private bool friendPersonChange = true;

  /// <summary>
  /// Set when the final page of career data arrives; it is the other trigger for rebuilding the
  /// merged list.
  /// </summary>
  private bool globalCarrerUpdate = true;
  #endregion

  public override void SetIsInit(bool IsInit)
  {
    // SetIsInit(true) only forwards to the base; false wipes the friend, career, request and self
    // caches and sets the dirty flags, so the next getter rebuilds from empty data.
    base.SetIsInit(IsInit);
    if (IsInit == true)
    {
      return;
    }
    m_friendsDic.Clear();
    m_globalPlayerCarrerDic.Clear();
    m_globalPlayerCarrerList.Clear();
    // Clearing here also empties the dictionary shared with IxvoNoThirdParty whenever
    // m_txFriendsDic points at it.
    m_txFriendsDic.Clear();
    m_playerReqDic.Clear();
    isChange = true;
    friendPersonChange = true;
    m_selfInfo = null;
    getTencentFriends = false;
    getGameFriends = false;
    globalCarrerUpdate = true;
  }

  void UpdateFriendTime()
  {
    bool change = false;
    // Calling GetFriends first rebuilds m_friendList if it is stale, so the indexes below match
    // the current dictionary.
    int count = GetFriends().Count;
    for (int i = 0; i < count; i++)
    {
      // change is overwritten on each pass, so an update event goes out for each friend whose
      // timer reset, not just once per tick.
      change = m_friendList[i].Update();
      if (change == true)
      {
        isChange = true;
        SendEvent(GameEvent.EventFriend.EVENT_FRIEND_UPDATE, m_friendList[i].char_idx);
      }
    }

    // The keys are copied because removing entries from the dictionary while enumerating its Keys
    // would throw.
    List<uint> keyList = new List<uint>(m_playerReqDic.Keys);
    for (int i = 0; i < keyList.Count; i++)
    {
      // The step of 2 matches the two-second repeat interval; for example, a RemoveTime of 10
      // reaches 0 on the fifth tick, roughly ten seconds after queuing.
      m_playerReqDic[keyList[i]].RemoveTime -= 2;
      if (m_playerReqDic[keyList[i]].RemoveTime <= 0)
      {
        m_playerReqDic.Remove(keyList[i]);
      }
    }
  }

  void OnEnable()
  {
    // The first tick comes after 2 seconds and later ticks every 2 seconds; OnDisable cancels it
    // and undoes each registration below.
    InvokeRepeating("UpdateFriendTime", 2, 2);
    RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_FRIEND_DETAIL_INFO, OnHandleFriendDetailInfo); 
    RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_FRIEND_OP_RESULT, OnHandleFriendOPResult);
    RegistEvent(GameEvent.WebEvent.kMSGIDX_ROBOT_REP_PLAYER_DETAIL_INFO, OnHandlePlayerDetailInfo);
    RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_PRESENT_RESULT, OnHandlePresentResult); 
    RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_GLOBAL_PLAYER_CARRER_INDEX, OnHandleGlobalPlayerCarrerIndex);
    RegistEvent(GameEvent.EventTencent.Event_Tencent_REP_FRIENDS_INFO_DETAIL, OnHandleRepTencentUserInfoDetail);
    RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_FRIEND_BIG_AWARD_DATA, OnHandleDailyRewardRankInfo);
    RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_GLOBAL_NAME_INIT_LIST, OnHandleGlobalNameList);
    RegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL_FINISH, OnHandleLevelFinish);
    RegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_CHANGE_USER, OnHandleLTotalLogout);
  }

  void OnDisable()
  {
    CancelInvoke("UpdateFriendTime");
    UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_FRIEND_DETAIL_INFO, OnHandleFriendDetailInfo); 
    UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_FRIEND_OP_RESULT, OnHandleFriendOPResult);
    UnRegistEvent(GameEvent.WebEvent.kMSGIDX_ROBOT_REP_PLAYER_DETAIL_INFO, OnHandlePlayerDetailInfo);
    UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_PRESENT_RESULT, OnHandlePresentResult); 
    UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_GLOBAL_PLAYER_CARRER_INDEX, OnHandleGlobalPlayerCarrerIndex);
    UnRegistEvent(GameEvent.EventTencent.Event_Tencent_REP_FRIENDS_INFO_DETAIL, OnHandleRepTencentUserInfoDetail);
    UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_FRIEND_BIG_AWARD_DATA, OnHandleDailyRewardRankInfo);
    UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_GLOBAL_NAME_INIT_LIST, OnHandleGlobalNameList);
    UnRegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL_FINISH, OnHandleLevelFinish);
    UnRegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_CHANGE_USER, OnHandleLTotalLogout);
  }

  #region 处理服务器消息
  //服务器返回好友信息
  private object OnHandleFriendDetailInfo(object pSender)
  {
    // Friend data can arrive over several pages; each page merges rows by char_idx, and a later
    // row replaces an earlier one, while a non-zero is_finished marks the last page.
    RepFriendListDetailList vMsg = pSender as RepFriendListDetailList;    
    if (vMsg == null)
    {
      return null;
    }
    isChange = true;
    friendPersonChange = true;

    FriendInfo fInfo;
    // The loop is bounded by vMsg.num rather than by the array length, and null elements are
    // skipped.
    for (int i = 0; i < vMsg.num; i++)
    {
      if (vMsg.elems[i] == null)
      {
        continue;
      }
      fInfo = new FriendInfo(vMsg.elems[i]);
      m_friendsDic[fInfo.char_idx] = fInfo;
      LogManager.Log("[rowan]" + i + " 好友信息 = " + fInfo.char_idx);
    }
    if (vMsg.is_finished != 0)
    {
      // m_txFriendsDic takes the same dictionary object held by IxvoNoThirdParty rather than a
      // copy, so changes on either side are seen by both.
      m_txFriendsDic = IxvoNoThirdParty.Singleton().m_UserId2TencentFriendInfoDetail;
      LogManager.Log("[Rowan]腾讯好友数量 " + m_txFriendsDic.Count);
      LogManager.Log("好友信息列表  好友数量 = " + m_friendsDic.Count);
      getGameFriends = true;
      AddTencentFriends();
      // Marking init here, after merging, keeps the merged rows, because only SetIsInit(false)
      // clears them.
      SetIsInit(true);

      //把自己加入好友
      FriendInfo slef = GetSelfInfo();
      if (!m_friendsDic.ContainsKey(slef.char_idx))
      {
        m_friendsDic.Add(slef.char_idx, slef);
      }
    }
    return null;
  }
  //全球玩家信息
  private object OnHandleGlobalPlayerCarrerIndex(object pSender)
  {
    // Merges career pages by char_idx; only the finished page sets globalCarrerUpdate, so a
    // rebuild triggered by that flag waits until the list is complete.
    RepGlobalPlayerCarrer vMsg = pSender as RepGlobalPlayerCarrer;
    if (vMsg == null)
    {
      return null;
    }
    FriendInfo fInfo;
    for (int i = 0; i < vMsg.num; i++)
    {
      if (vMsg.elems[i] == null)
      {
        continue;
      }
      fInfo = new FriendInfo(vMsg.elems[i]);
      // A later row with the same char_idx replaces the earlier one.
      m_globalPlayerCarrerDic[fInfo.char_idx] = fInfo;
    }
    if (vMsg.is_finished != 0)
    {
      globalCarrerUpdate = true;
    }
    return null;
  }
  
  //服务器返回好友操作结果信息
  private object OnHandleFriendOPResult(object pSender)
  {
    // Applies the server's add or remove to the local dictionary; the dirty flags are set before
    // the switch, so they are raised even when the operation is ignored or opt_type matches
    // neither case.
    RepFriendOPResult vMsg = pSender as RepFriendOPResult;    
    if (vMsg == null)
    {
      return null;
    }
    isChange = true;
    friendPersonChange = true;
    FriendlistForClient friendInfo = vMsg.info;
    string showStr = string.Empty;
    switch ((FriendOperatorType)vMsg.opt_type)
    {
      case FriendOperatorType.eADD_FRIEND:
        // A duplicate add is logged and dropped, so the existing row and its present state are
        // kept.
        if (IsFriends(friendInfo.char_idx))
        {
          UnityEngine.Debug.LogError("[rowan][错误]服->添加玩家-->已经有此好友-->id = " + friendInfo.char_idx);
          break;
        }
        FriendInfo fInfo = new FriendInfo(friendInfo);
        m_friendsDic[fInfo.char_idx] = fInfo;
        showStr = "[00ff00]" + friendInfo.name + "[-]" + Localization.Get("FRIEND_1");
        TipManager.Instance.ShowTip(showStr);
        break;
      case FriendOperatorType.eREMOVE_FRIEND:
        if (!m_friendsDic.TryGetValue(friendInfo.char_idx, out fInfo))
        {
          UnityEngine.Debug.LogError("[rowan][错误]服->删除玩家-->没有此好友-->id = " + friendInfo.char_idx);
          break;
        }
        showStr = Localization.Get("FRIEND_2") + "[00ff00]" + fInfo.name + "[-]" + Localization.Get("FRIEND_3");
        TipManager.Instance.ShowTip(showStr);
        m_friendsDic.Remove(friendInfo.char_idx);
        break;
    }
    return null;
  }

  //服务器返回玩家信息
  private object OnHandlePlayerDetailInfo(object pSender)
  {
    // op_type 0 goes out as a detail event and 1 as a search result; with any other value the info
    // object is built but no event is sent.
    RepPlayerDetailInfo vMsg = pSender as RepPlayerDetailInfo;    
    if (vMsg == null)
    {
      return null;
    }
    PlayerDetailInfo pInfo = new PlayerDetailInfo(vMsg);
    if (vMsg.op_type == 0)
    {
      //Player Detail
      SendEvent(GameEvent.EventFriend.EVENT_PLAYER_DETAIL_INFO, pInfo);
    }
    else if (vMsg.op_type == 1)
    {
      //SearchPlayer
      SendEvent(GameEvent.EventFriend.EVENT_SEARCH_PLAYER_INFO, pInfo);
    }
    return null;
  }

  //服务器返回赠送体力结果信息
  private object OnHandlePresentResult(object pSender)
  {
    // fInfo is null when the target is not in the friend dictionary; in that case only the tip is
    // shown and no row changes.
    RepPresentResult vMsg = pSender as RepPresentResult;    
    if (vMsg == null)
    {
      return null;
    }
    FriendInfo fInfo = GetFriendInfo(vMsg.char_idx);
    isChange = true;
    bool showTip = true;
    switch (vMsg.result)
    {
      // A successful present shows no tip, while every other result, including values not listed
      // here, shows a tip whose localization key is the enum name.
      case PresentResult.ePRESENT_SUCCESS:
        if (fInfo != null)
        {
          fInfo.be_present = true;
        }
        showTip = false;
        break;
      case PresentResult.eBE_PRESENT_CNT_FULL:
        if (fInfo != null)
        {
          // Setting the count to the configured limit and raising the full flag makes
          // CanGivePowerToPlayer refuse further presents until Update resets the row.
          fInfo.be_present_energy_count = (byte)DataConfigGame.Friend_BeGivenCount;
          fInfo.be_present_isFull = true;
        }
        break;
      case PresentResult.eALREADY_PRESENT:
        if (fInfo != null)
        {
          fInfo.be_present = true;
        }
        break;
    }
    if (showTip)
    {
      string showStr = Localization.Get(vMsg.result.ToString());
      TipManager.Instance.ShowTipTxt(showStr, 2);
    }
    return null;
  }

  //服务器返回好友大奖赛积分数据
  private object OnHandleDailyRewardRankInfo(object arg)
  {
    // Acts only on the final page of big-award competition data, and then recomputes each friend's
    // score from the user instance rather than reading it from the message.
    RepFriendBigAwardDataList vMsg = arg as RepFriendBigAwardDataList;
    if (vMsg == null || vMsg.is_finish != 1 || vMsg.competition_type != zenvodor.app.scene.CompetitionType.eBIG_AWARD_COMPETITION)
    {
      return null;
    }
    // The self row is in this dictionary too, so its score is refreshed as well.
    foreach (var eachInfo in m_friendsDic.Values)
    {
      eachInfo.bigRewardScore = GetBigRewardScore(eachInfo.char_idx);
    }
    return null;
  }
  #endregion

  #region 请求服务器消息
  //请求添加好友(register server side callback function)
  public void ReqCarePlayer(uint char_id, int isFinish = 1, bool showWarn = true)
  {
    // A local check comes first; the dictionary changes only when OnHandleFriendOPResult receives
    // the server's answer.
    if (!CanCarePlayer(char_id, showWarn))
    {
      return;
    }
    FriendsNetManager.Instance.ReqCarePlayer(char_id, isFinish);
  }
  //请求删除好友(register server side callback function)
  public void ReqCancelCarePlayer(uint char_id, bool showWarn = true)
  {
    // Nothing is sent here; a confirmation showing the cost appears first, and OnCancelCare sends
    // the request after checking again.
    PopupCancelCareCostTip(char_id,  showWarn);
  }
  //请求给好友赠送体力(register server side callback function)
  public void ReqGivePowerToPlayer(uint char_id, bool showWarn = true)
  {
    // The be_present flag is set later by OnHandlePresentResult, not when the request is sent.
    if (!CanGivePowerToPlayer(char_id, showWarn))
    {
      return;
    }
    FriendsNetManager.Instance.ReqGivePowerToPlayer(char_id);
  }
  //请求玩家详情(register server side callback function)
  public void ReqGetPlayerDetail(uint char_id, bool showWarn = true)
  {
    if (!CanReqGetPlayerDetail(char_id, showWarn))
    {
      return;
    }
    FriendsNetManager.Instance.ReqGetPlayerDetail(char_id);
  }
  /// <summary>
  /// 请求玩家国服数据
  /// </summary>
  /// <param name="id_list">id表.</param>
  public void ReqPlayerGlobalData(List<uint> id_list)
  {
    // Sends ids in chunks of at most 50; for example, 120 ids give reqNum = ceil(2.4) = 3 and
    // requests of 50, 50 and 20. In that path the caller's list is emptied by RemoveRange, while a
    // list of 50 or fewer is left intact.
    if (id_list == null || id_list.Count == 0)
    {
      return;
    }
    int maxAcountPerReq = 50;
    if (id_list.Count <= maxAcountPerReq)
    {
      FriendsNetManager.Instance.ReqPlayerGlobalData(id_list.ToArray());
    }
    else
    {
      int reqNum = Mathf.CeilToInt((float)id_list.Count / maxAcountPerReq);
      for (int i = 0; i < reqNum; i++)
      {
        int end = Mathf.Min(id_list.Count, maxAcountPerReq);
        List<uint> newList = id_list.GetRange(0, end);
        FriendsNetManager.Instance.ReqPlayerGlobalData(newList.ToArray());
        id_list.RemoveRange(0, end);
      }
    }
  }

  public void ReqChangeCity(uint city_id)
  {
  }

  public void ReqSearchPlayer(uint char_id)
  {
    FriendsNetManager.Instance.ReqSearchPlayer(char_id);
  }
  #endregion

  #region 外部获取数据
  /// <summary>
  /// Checks run in order, so an existing friend gets the "already friends" tip before any limit
  /// check. The limit counts every dictionary entry, self included once the list is loaded.
  /// </summary>
  public bool CanCarePlayer(uint char_id, bool showWarn = true)
  {
    string showStr = string.Empty;
    if (IsFriends(char_id))
    {
      if (showWarn)
      {
        showStr = Localization.Get("FRIEND_4");
        TipManager.Instance.ShowTip(showStr);
      }
      return false;
    }
    if (m_friendsDic.Count >= DataConfigGame.Friend_Limit)
    {
      if (showWarn)
      {
        showStr = Localization.Get("FRIEND_5") + "(" + DataConfigGame.Friend_Limit + ")";
        TipManager.Instance.ShowTip(showStr);
      }
      return false;
    }

    return true;
  }

  /// <summary>
  /// Refuses when the player is not a friend, or when the user's balance of the configured cost
  /// type is below Friend_CancelCost.
  /// </summary>
  public bool CanCancelCarePlayer(uint char_id, bool showWarn = true)
  {
    string showStr = string.Empty;
    if (!IsFriends(char_id))
    {
      if (showWarn)
      {
        showStr = Localization.Get("FRIEND_6");
        TipManager.Instance.ShowTip(showStr);
      }
      return false;
    }
    if (DataUserManager.Singleton().GetUserInfo().GetValueByModeType((UnitModType)DataConfigGame.Friend_CostType) < (uint)DataConfigGame.Friend_CancelCost)
    {
      if (showWarn)
      {
        showStr = AwardTool.GetTypeName((uint)DataConfigGame.Friend_CostType) + Localization.Get("TXT_1");
        TipManager.Instance.ShowTip(showStr);
      }
      return false;
    }

    return true;
  }

  /// <summary>
  /// A friend must be both in the dictionary and found as a row before the present state is
  /// checked.
  /// </summary>
  public bool CanGivePowerToPlayer(uint char_id, bool showWarn = true)
  {
    string showStr = string.Empty;
    FriendInfo fInfo = GetFriendInfo(char_id);
    if (!IsFriends(char_id) || fInfo == null)
    {
      if (showWarn)
      {
        showStr = Localization.Get("FRIEND_6");
        TipManager.Instance.ShowTip(showStr);
      }
      return false;
    }
    // A remaining time of zero means the daily reset is due, so giving is allowed even if
    // be_present is still set and Update has not yet run.
    if (fInfo.PresentResetTime == 0)
    {
      //得到新的赠送体力时间
      return true;
    }
    if (fInfo.be_present)
    {
      if (showWarn)
      {
        showStr = Localization.Get("FRIEND_7");
        TipManager.Instance.ShowTip(showStr);
      }
      return false;
    }
    if (fInfo.be_present_isFull)
    {
      if (showWarn)
      {
        showStr = Localization.Get("FRIEND_8");
        TipManager.Instance.ShowTip(showStr);
      }
      return false;
    }
    return true;
  }

  public bool CanReqGetPlayerDetail(uint char_id, bool showWarn = true)
  {
    string showStr = string.Empty;
    return true;
  }

  /// <summary>
  /// The id and the warning flag are packed into an object array that the tip passes back to
  /// OnCancelCare in the same order.
  /// </summary>
  void PopupCancelCareCostTip(uint char_id, bool showWarn)
  {
    string tipStr = Localization.Get("FRIEND_9") + DataConfigGame.Friend_CancelCost + AwardTool.GetTypeName((uint)DataConfigGame.Friend_CostType);
    TipManager.Instance.ShowTip(tipStr, OnCancelCare, null, new object[] { char_id , showWarn});
  }
  /// <summary>
  /// Only button index 0 proceeds. The checks are repeated because the friendship or the balance
  /// can change while the dialog is open.
  /// </summary>
  void OnCancelCare(int index, object vObj)
  {
    if (index == 0)
    {
      uint char_id = (uint)(((object[])vObj)[0]);
      bool showWarn = (bool)(((object[])vObj)[1]);
      if (!CanCancelCarePlayer(char_id, showWarn))
      {
        return;
      }
      FriendsNetManager.Instance.ReqCancelCarePlayer(char_id);
    }
  }

  //是朋友
  public bool IsFriends(uint char_id)
  { 
    return m_friendsDic.ContainsKey(char_id);
  }

  /// <summary>
  /// Returns null for a player who is not in the friend dictionary.
  /// </summary>
  public FriendInfo GetFriendInfo(uint char_id)
  {
    if (m_friendsDic.ContainsKey(char_id))
    {
      return m_friendsDic[char_id];
    }
    return null;
  }

  /// <summary>
  /// Falls back first to the user's own name and then to a localized placeholder; unlike
  /// GetPlayerName, it never queues a request.
  /// </summary>
  public string GetFriendName(uint char_id)
  {
    if (m_friendsDic.ContainsKey(char_id))
    {
      return m_friendsDic[char_id].name;
    }
    if (char_id == DataUserManager.Singleton().GetUserInfo().ID)
    {
      return DataUserManager.Singleton().GetUserInfo().UserName;
    }
    return Localization.Get("FRIEND_10");
  }

  //获得好友队列
  public List<FriendInfo> GetFriends()
  {
    // Rebuilds lazily from the dictionary values, so the order follows dictionary enumeration, and
    // the returned list is the shared cache.
    if (!isChange)
    {
      return m_friendList;
    }
    m_friendList.Clear();
    foreach (var eachInfo in m_friendsDic.Values)
    {
      m_friendList.Add(eachInfo);
    }
    isChange = false;
    return m_friendList;
  }

  public FriendInfo GetSelfInfo()
  {
    // char_idx and name are set only on the first call, while scores and pic_id are refreshed on
    // every call; SetIsInit(false) nulls the object so that a new user gets a fresh row.
    DataUserInfo userInfo = DataUserManager.Singleton().GetUserInfo();
    if (m_selfInfo == null)
    {
      m_selfInfo = new FriendInfo();

      m_selfInfo.char_idx = userInfo.ID;
      m_selfInfo.name = userInfo.UserName;
      m_selfInfo.pic_id = userInfo.pic_id; ;
      
    }
    m_selfInfo.cup = userInfo.cup;
    m_selfInfo.worth = userInfo.morale;
    m_selfInfo.bigRewardScore = GetBigRewardScore(userInfo.ID);
    m_selfInfo.classicScore = userInfo.classicalTotalScore;
    m_selfInfo.pvp_score = userInfo.pvp_score;
    m_selfInfo.pic_id = userInfo.pic_id;
    return m_selfInfo;
  }

  string desByTencentInfo(TencentUserInfoDetail vInfo)
  { 
    return "[rowan]userId:" + vInfo.m_UserId + " name:" + vInfo.m_NickName + " picUrl:" + vInfo.m_PictrueUrl;
  }


  /// <summary>
  /// Reads the score from the user instance by id, so it reflects whatever big-award data that
  /// instance holds at call time.
  /// </summary>
  public uint GetBigRewardScore(uint user_id)
  {
    return DataUserManager.Singleton().GetUserInstance().GetBigRewardTotalScore(user_id);
  }

  public uint GetClassicScore()
  {
    return DataUserManager.Singleton().GetUserInstance().GetClaasicTotalScore(zenvodor.app.scene.InstanceRuleType.IRT_INVALID);
  }

  public int GetFriendsCount()
  { 
    return m_friendsDic.Count;
  }
  /// <summary>
  /// Subtracts one when the user's own row is in the dictionary, which it is after the friend list
  /// finishes loading.
  /// </summary>
  public int getFriendsCountNotContainSelf()
  { 
    if (IsFriends(DataUserManager.Singleton().GetUserInfo().ID))
    { 
      return m_friendsDic.Count - 1;
    }
    return m_friendsDic.Count;
  }
  /// <summary>
  /// Builds a new list on each call, with friends whose sceneID matches and the user's own row left
  /// out.
  /// </summary>
  public List<FriendInfo> GetSatisfySceneFriends(uint sceneID)
  {
    List<FriendInfo> sceneList = new List<FriendInfo>();
    foreach (var fInfo in m_friendsDic.Values)
    {
      if (fInfo.isSelf)
      {
        continue;
      }
      if (fInfo.sceneID == sceneID)
      {
        sceneList.Add(fInfo);
      }
    }
    return sceneList;
  }

  public List<FriendInfo> GetGlobalPlayerCarrerList()
  { 
    // Rebuilds when either career data has finished loading or friend membership has changed;
    // present-state changes alone do not trigger a rebuild.
    if (!globalCarrerUpdate && !friendPersonChange)
    {
      return m_globalPlayerCarrerList;
    }
    globalCarrerUpdate = false;
    friendPersonChange = false;
    m_globalPlayerCarrerList.Clear();
    // Starts from a copy of the friend list, so a player who is both a friend and in the career
    // data appears once, as the friend row.
    m_globalPlayerCarrerList = new List<FriendInfo>(GetFriends().ToArray());
    foreach (var eachInfo in m_globalPlayerCarrerDic.Values)
    {
      if (m_friendsDic.ContainsKey(eachInfo.char_idx))
      {
        continue;
      }
      m_globalPlayerCarrerList.Add(eachInfo);
    }
    
    return m_globalPlayerCarrerList;
  }

  public List<FriendInfo> GetSatisfyScenePlayer(uint sceneID)
  {
    List<FriendInfo> sceneList = new List<FriendInfo>();
    // Works on a copy, so a rebuild inside GetGlobalPlayerCarrerList during later use cannot
    // change the list being scanned.
    List<FriendInfo> findList = new List<FriendInfo>(GetGlobalPlayerCarrerList().ToArray());
    for (int i = 0; i < findList.Count; i++)
    {
      if (findList[i].isSelf)
      {
        continue;
      }
      if (findList[i].sceneID == sceneID)
      {
        sceneList.Add(findList[i]);
      }
    }
    return sceneList;
  }
  /// <summary>
  /// Walks the configured model types in order, where index i must match position i of the server's
  /// look_girl_info; if the server sends fewer entries, the walk stops with an error log.
  /// </summary>
  public List<ModelConfigInfo> GetGirlList(zenvodor.app.girl.BinLookCarGirlData car_girl_data)
  {
    List<ModelConfigInfo> list = new List<ModelConfigInfo>();
    if (car_girl_data == null || car_girl_data.look_girl_info == null)
    {
      return list;
    }
    int requireCount = DataConfigModel.Singleton().m_typeList.Count;
    for (int i = 0; i < requireCount; i++)
    {
      if (i >= car_girl_data.look_girl_info.Length)
      {
        LogManager.LogError("The front end girl is config to exceed the server data");
        break;
      }
      // check is lock
      zenvodor.app.girl.LookCarGirlInfo look_girl_info = car_girl_data.look_girl_info[i];
      // Only entries whose isLock equals State_Enable yield a model, and only when a config exists
      // for the built id.
      if (look_girl_info.isLock == zenvodor.app.girl.State.State_Enable)
      {
        // get model config
        ModelConfigInfo config = DataConfigModel.Singleton().m_typeList[i];
        // The level is padded to two digits and appended to MainID; for example, MainID 101 with
        // level 3 gives "10103", while level 12 gives "10112". A result beyond uint range makes
        // UInt32.Parse throw.
        string level = look_girl_info.level.ToString().Length == 1 ? "0" + look_girl_info.level.ToString() : look_girl_info.level.ToString();
        uint modelID = UInt32.Parse(config.MainID.ToString() + level);
        ModelConfigInfo model_config_info = DataConfigModel.Singleton().GetModelConfigInfo(modelID);
        if (model_config_info != null)
        {
          list.Add(model_config_info);
        }
      }
    }
    return list;
  }
  
  public playerGlobalData GetPlayerGlobalData(uint id)
  {
    // For the user's own id, a new object is built from the user info and fleet data on every
    // call, and no request is queued.
    if (id == DataUserManager.Singleton().GetUserInfo().ID)
    {
      DataUserInfo userInfo = DataUserManager.Singleton().GetUserInfo();
      return new playerGlobalData() {char_id = userInfo.ID,
                                     pic_id = userInfo.pic_id,
                                     name = userInfo.UserName,
                                     group_idx = userInfo.group,
                                     pvp_score = userInfo.pvp_score,
                                     morale = userInfo.morale,
                                     group_name = FleetMyData.Instance().name
                                    };
    }
    // For any other id, the lookup is queued first, so the first call for an unknown id returns
    // null and later calls return the row once OnHandleGlobalNameList has stored it.
    addToReqList(id);
    playerGlobalData gInfo;
    if (m_playerDic.TryGetValue(id, out gInfo))
    { 
      return gInfo;
    }
    return null;
  }

  public string GetPlayerName(uint id)
  {
    if (id == DataUserManager.Singleton().GetUserInfo().ID)
    {
      return DataUserManager.Singleton().GetUserInfo().UserName;
    }
    // The id is queued even when the player is a known friend; until a reply arrives, an unknown
    // player's name is the empty string.
    addToReqList(id);
    //加入请求失败 会直接返回名字为 ''
    FriendInfo fInfo;
    if (m_friendsDic.TryGetValue(id, out fInfo))
    {
      return fInfo.name;
    }
    playerGlobalData gInfo;
    if (m_playerDic.TryGetValue(id, out gInfo))
    { 
      return gInfo.name; 
    }
    return string.Empty;
  }



  public uint GetPlayerPic(uint id)
  {
    

    // id is unsigned, so this branch catches only 0, which returns 0 with an error log.
    if (id <= 0)
    {
      LogManager.LogError("GetPlayerPic -> id = 0");
      return 0;
    }
    
    FriendInfo fInfo;
    if (m_friendsDic.TryGetValue(id, out fInfo))
    {
      return fInfo.pic_id;
    }
    playerGlobalData gInfo;
    if (m_playerDic.TryGetValue(id, out gInfo))
    { 
      return gInfo.pic_id; 
    }

    // Returns 0 whether or not the id was already queued; the picture becomes available after the
    // global data reply arrives.
    if (addToReqList(id))
    {
      return (uint)0;
    }
    return (uint)0;

   }
    private bool addToReqList(uint id)
    {
        // Returns true when the id is already queued and false when it is newly added with the
        // configured lifetime.
        if (m_playerReqDic.ContainsKey(id))
        {
            return true;
        }
        m_playerReqDic.Add(id, new ReqPlayerInfoStruct(DataConfigGame.m_RefreshReqPlayerInfoTime));

        // Before the level-init event, a single one-second poller is started, and
        // isCheckSceneFinish keeps repeated lookups from starting more pollers.
        if (sceneFinish)
        {
            runningReq();
        }
        else
        {
            if (!isCheckSceneFinish)
            { 
                isCheckSceneFinish = true;
                InvokeRepeating("checkSceneFinish", 0f, 1f);  
            }
        }       

        return false;
    }
    private void checkSceneFinish()
    {
        // Polls until sceneFinish is set, then stops polling and schedules a batch.
        if (!sceneFinish)
        { 
            return; 
        }
        isCheckSceneFinish = false;
        CancelInvoke("checkSceneFinish");
        runningReq();
    }

    private void runningReq()
    {
        // reqRunning folds every lookup made within 0.1 seconds into one collectReqPlayerData
        // call; for example, 30 new names requested in one frame go out as a single batch of 30.
        if (!reqRunning)
        {
            reqRunning = true;
            Invoke("collectReqPlayerData", 0.1f);      
        }
    }

  private bool reqRunning = false;
  /// <summary>
  /// Set by the level-init-finished event and cleared on user change; it decides whether lookups
  /// are sent right away or wait for the poller.
  /// </summary>
  private bool sceneFinish = false;
  private bool isCheckSceneFinish = false;
    //将所有关心的信息收集到一块请求
    private void collectReqPlayerData()
    {
        // Sends only ids not yet requested and marks them, so an id is not sent again until its
        // entry expires and is queued anew or againReqPlayerData runs.
        List<uint> sendList = new List<uint>();
        foreach (var eachInfo in m_playerReqDic.Keys)
        {
            if (!m_playerReqDic[eachInfo].IsRequest)
            {
                sendList.Add(eachInfo);
            }
        }
        for (int i = 0; i < sendList.Count; i++)
        {
            m_playerReqDic[sendList[i]].IsRequest = true;
        }
        if (sendList != null && sendList.Count > 0)
        {
            ReqPlayerGlobalData(sendList);
        }
        reqRunning = false;
    }

    //将所有未返回的请求再次请求
    private void againReqPlayerData()
    {
        // Sends every queued id, including ones already requested, and leaves all of them marked
        // as requested.
        List<uint> sendList = new List<uint>();
        foreach (var eachInfo in m_playerReqDic.Keys)
        {
             m_playerReqDic[eachInfo].IsRequest = false;
            sendList.Add(eachInfo);
        }
        for (int i = 0; i < sendList.Count; i++)
        {
            m_playerReqDic[sendList[i]].IsRequest = true;
        }
        if (sendList != null && sendList.Count > 0)
        {
            ReqPlayerGlobalData(sendList);
        }
    }


    #endregion

    #region 全球名称信息返回
    object OnHandleGlobalNameList(object arg)
    {
        // Stores each returned player unless its id is already cached, but it still sends the
        // update event with the new data for every element.
        RepGlobalNameInitListBase vRespond = arg as RepGlobalNameInitListBase;
        if (vRespond == null)
        {
            return null;
        }
        for (int i = 0; i < vRespond.amount; i++)
        {
            playerGlobalData srInfo = new playerGlobalData();
            srInfo.char_id = vRespond.elems[i].char_idx;
            srInfo.pic_id = vRespond.elems[i].pic_id;
            srInfo.group_idx = vRespond.elems[i].group_idx;
            srInfo.morale = vRespond.elems[i].morale;
            srInfo.name = vRespond.elems[i].char_name;
            srInfo.group_name = vRespond.elems[i].group_name;
            srInfo.pvp_score = vRespond.elems[i].pvp_score;
            if (!m_playerDic.ContainsKey(srInfo.char_id))
            {
                m_playerDic.Add(srInfo.char_id, srInfo);
            }
            LogManager.Log("返回->玩家全局信息->" + srInfo.name + ",id = " + srInfo.char_id);
            SendEvent(GameEvent.EventFriend.EVENT_PLAYER_UPDATE, srInfo);
        }
        // Sent once per message, after all elements have been handled.
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_RECEIVED_NAME_FROM_PORTAL);
        return null;
    }


    /// <summary>
    /// From this point, new lookups are batched right away, and every id queued so far, including
    /// those waiting on the poller, is sent again.
    /// </summary>
    object OnHandleLevelFinish(object arg)
    {
        sceneFinish = true;
       
        if (isFrist)
        {
            isFrist = false;
        }
        //这个时候刷新所有请求的方法
        againReqPlayerData();
        
        
    
        return null;
    }

    /// <summary>
    /// Clears the global player cache and the request queue and returns the gating flags to their
    /// starting values, so later lookups wait for the next level-init event.
    /// </summary>
    object OnHandleLTotalLogout(object arg)
    {
        UnityEngine.Debug.Log("Receive Total Logout!!!!!");
        sceneFinish = false;
        isCheckSceneFinish = false;
        reqRunning = false;
        isFrist = true;
        m_playerDic.Clear();
        m_playerReqDic.Clear();
        return null;
    }
    #endregion


    #region 腾讯数据
    /// <summary>
    /// Only the first notification is handled, because getTencentFriends stays true until
    /// SetIsInit(false) clears it.
    /// </summary>
    object OnHandleRepTencentUserInfoDetail(object vArg)
    {
        if (getTencentFriends)
        {
            return null;
        }
        m_txFriendsDic = IxvoNoThirdParty.Singleton().m_UserId2TencentFriendInfoDetail;
        LogManager.Log("返回消息-腾讯好友数量 " + m_txFriendsDic.Count);
        getTencentFriends = true;
        AddTencentFriends();
        return null;
    }

    void AddTencentFriends()
    {
    }
    #endregion

    #region 玩法数据整理
    bool getTencentFriends = false;
    bool getGameFriends = false;
    #endregion


   #region 闹钟数据整理

    bool isFrist = true;
   #endregion

}
/// <summary>
/// One player's row for friend and career lists, including the present state that its Update method
/// resets when the present timer runs out.
/// </summary>
public class FriendInfo
{
  public uint ranking;
  public uint char_idx;                       //角色索引
  public string name;                         //名字40字符
  public byte pic_id;                         //玩家形象id
  public uint worth;                   //角色战斗力
  public uint cup;                     //角色奖杯数
  public uint vipLv;                          //vip等级

  public uint pvp_score;
  public uint bigRewardScore;
  public uint classicScore;
  public byte carrer_open_idx;            //当前开启的卡池
  public uint sceneID;
  public byte be_present_energy_count; //已经赠送的体力次数         
  public bool be_present_isFull;
  public uint be_present_energy_resettime;//赠送指针重置时间          
  public uint receivedTime;               //收到的时间
  public bool be_present;                    //赠送过体力 
  public FriendInfo(FriendlistForClient data = null)
  { 
    // A null argument leaves every field at its default; GetSelfInfo uses this form and fills the
    // fields itself.
    if (data == null)
    {
      return;
    }
    ranking = data.ranking;
    char_idx = data.char_idx;                       //角色索引
    name = data.name;                         //名字40字符
    pic_id = data.pic_id;                         //玩家形象id
    worth = data.worth;                   //角色战斗力
    cup = data.cup;                     //角色奖杯数
    vipLv = data.vipLv;                          //vip等级
    pvp_score = data.pvp_score;                 //pvp总得分
    classicScore = data.classical_total;            //Simple模式积分
    carrer_open_idx = data.carrer_open_idx;            //当前开启的卡池
    // The scene is derived from the open career index through the user instance, not sent
    // directly.
    sceneID = DataUserManager.Singleton().GetUserInstance().GetSceneID(carrer_open_idx, zenvodor.app.scene.CompetitionType.eCAREER_COMPETITION);
    be_present_energy_count = data.be_present_energy_count; //已经赠送的体力次数         
    // The reset time is stored with 5 added and is measured from receivedTime, which is stamped on
    // the next line.
    be_present_energy_resettime = data.be_present_energy_resettime + 5;//赠送指针重置时间          
    receivedTime = TimeUtils.RealtimeSinceStartup;               //收到的时间
    be_present = data.be_present;                    //赠送过体力      
    // The full flag is derived from the count against the configured limit, not taken from the
    // server.
    be_present_isFull = be_present_energy_count >= DataConfigGame.Friend_BeGivenCount ? true : false;
    bigRewardScore = FriendsDataManager.Instance.GetBigRewardScore(char_idx);
  }
  public FriendInfo(GlobalCarrerElem data)
  {
    // A career row fills only the id, name, career index and scene; all present and score fields
    // keep their defaults.
    if (data == null)
    {
      return;
    }
    char_idx = data.char_idx;                       //角色索引
    name = data.name;
    carrer_open_idx = data.carrer_idx;            //当前开启的卡池
    sceneID = DataUserManager.Singleton().GetUserInstance().GetSceneID(carrer_open_idx, zenvodor.app.scene.CompetitionType.eCAREER_COMPETITION);
  }
  public bool isSelf
  { 
    get
    {
      // Compared against the current user's id on each read, so the result follows a user change.
      return char_idx == DataUserManager.Singleton().GetUserInfo().ID;
    }
  }
  public uint PresentResetTime
  { 
    get
    {
      // The remaining time is computed from receivedTime; the property is unsigned, so the Update
      // check against zero matches only an exact 0.
      return TimeUtils.RemainTime(be_present_energy_resettime, receivedTime);
    }
  }
  //返回是否时间重置
  public bool Update()
  {
    // The user's own row never resets. When the timer runs out, the next reset is timed as the
    // configured value minus the seconds already passed today, with Max keeping the result from
    // going negative before the cast to uint; for example, 86400 and 30000 give 56400.
    if (isSelf)
    {
      return false;
    }
    if (PresentResetTime <= 0)
    {
      receivedTime = TimeUtils.RealtimeSinceStartup;
      be_present_energy_resettime = (uint)Mathf.Max(0, (int)(DataConfigGame.Friend_PresentResetTime - TimeUtils.GetTodayPassSeconds));
      be_present = false;
      be_present_energy_count = 0;
      // With the count just set to zero, this is true only when the configured limit is 0.
      be_present_isFull = be_present_energy_count >= DataConfigGame.Friend_BeGivenCount;
      return true;
    }
    return false;
  }
  
}
