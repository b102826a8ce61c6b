/*
 * Drives the world league matchmaking panel, from joining the queue to starting the race. ShowUI
 * sends the matching request, picks the level for the user's world grade, arms a ten-second
 * no-reply timeout and shows the local player. The server's matching list then starts a chain that
 * downloads each opponent's record path in turn; download events only set flags, which Update
 * turns into delayed loadSucc calls. Once every opponent is loaded, Update runs a countdown, locks
 * the cancel button and calls startGame once. That checks the activity and duplicate paths, then
 * requests a transfer into the level scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static zenvodor.protocol.ss2c;
using static zenvodor.protocol.c2ss;
using zenvodor.app.scene;
using zenvodor.app.activity;

public class UIWorldLeagueRacingStartInterface : UIBase
{

    public UnityEngine.Object itemPrefab;
    public UnityEngine.Object item_AlphaPrefab;
    public UILabel playerCount;
    public UILabel countDownLabel;
    public UILabel titleLabel,textLabel;
    public UIButton cancelButton;
    public UIGrid grid;
    public GameObject preMask;


    /// <summary>
    /// Level chosen for the user's world grade; ShowUI and grade changes refresh it, and the
    /// transfer request and enter-scene reply both read its ID.
    /// </summary>
    private LevelDataInfo currentLevelData;
    private RepCompWorldMachingList m_machingListInfo;
    private List<WorldLeagueItemInfo> m_itemInfoList=new List<WorldLeagueItemInfo>();
    /// <summary>
    /// Opponents from the matching list, excluding the local user, in the order their record paths
    /// are downloaded.
    /// </summary>
    private List<ClientWorldMachingInfo> m_serveInfoList = new List<ClientWorldMachingInfo>();
    /// <summary>
    /// Number of slots on the panel; unused slots are filled with placeholder items.
    /// </summary>
    private int m_ColumnLimit = 4;
    private List<string> playerDataUrlList = new List<string>();
    private TweenScale_Extern tweenScale;

    /// <summary>
    /// Set by download events and cleared by Update, so each download result is handled on a frame
    /// rather than inside the event.
    /// </summary>
    private bool isLoadSucc;
    private bool isLoadFailed;
    /// <summary>
    /// Path from the most recent successful download; getWorldLeagueItemInfo copies it into the
    /// item being built, so it must be set first.
    /// </summary>
    string curPath=string.Empty;
    private bool isPlayerDataLoaded;
    private bool isReqChangeScene;
    ClientWorldMachingInfo m_curLoadInfo;
    /// <summary>
    /// Index into m_serveInfoList of the opponent whose download is in progress; loadSucc advances
    /// it.
    /// </summary>
    int m_curLoadIndex;
    /// <summary>
    /// Countdown in seconds once all opponents are loaded; the label shows its whole part, so 5.1
    /// first shows 5.
    /// </summary>
    float lessTime=5.1f;
    void Start()
    {
        SetTitle("世界联赛");
        // The cancel button quits the room through a scene transfer, not a group message.
        UIEventListener.Get(cancelButton.gameObject).onClick = QuitRoom;
        titleLabel.text = Localization.Get("RACE_CONTROL_11");
    }

    void OnEnable()
    {
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_COMP_WORLD_MACHING_LIST, OnHandleWorldMachingList);
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE, OnHandleRepEnterScene);
        RegistEvent(GameEvent.WebEvent.EVENT_WEB_RELOGIN_FINISH, OnHandleWebReloginReady);
        RegistEvent(GameEvent.SysEvent.EVENT_SYS_RECORDPATH_DOWNLOAD_SUCCESS, OnHandleDownloadSuccess);
        RegistEvent(GameEvent.SysEvent.EVENT_SYS_RECORDPATH_DOWNLOAD_FAILED, OnHandleDownloadFailed);
        // The grade-change event ID is the base field-change event plus the grade field's value,
        // so only grade updates reach OnUserChange.
        RegistEvent(GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)zenvodor.protocol.user_char_field_t.kGrade, OnUserChange);
    }
    private void OnDisable()
    {
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_COMP_WORLD_MACHING_LIST, OnHandleWorldMachingList);
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE, OnHandleRepEnterScene);
        UnRegistEvent(GameEvent.WebEvent.EVENT_WEB_RELOGIN_FINISH, OnHandleWebReloginReady);
        UnRegistEvent(GameEvent.SysEvent.EVENT_SYS_RECORDPATH_DOWNLOAD_SUCCESS, OnHandleDownloadSuccess);
        UnRegistEvent(GameEvent.SysEvent.EVENT_SYS_RECORDPATH_DOWNLOAD_FAILED, OnHandleDownloadFailed);
        UnRegistEvent(GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)zenvodor.protocol.user_char_field_t.kGrade, OnUserChange);
    }
    private object OnHandleDownloadSuccess(object pSender)
    {
        // The sender text is split on '|' and only the first part is used as the path; text with
        // no '|' is used whole.
        string[] tmp = (pSender as string).Split('|');
        playerDataUrlList.Add(tmp[0]);
        curPath = tmp[0];
        isLoadSucc = true;
        // Hides any earlier download-failure tip, which Update shows with tag 362.
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UITIP_BY_TAG, 362);
        return null;
    }
    void loadSucc()
    {
        // Builds the item for the opponent whose download just finished, then moves on to the
        // next. When loadPlayerData finds no one left, the countdown in Update may begin.
        m_itemInfoList.Add(getWorldLeagueItemInfo(m_curLoadInfo));
        m_curLoadIndex++;
        if (!loadPlayerData())
        {
            isPlayerDataLoaded = true;
        }
        RefreshPlayersPanelInfo();
    }

    void startGame()
    {
        // If the world league activity has closed during the countdown, the player is told and
        // sent out of the room instead of into the race.
        if (!DataUserManager.Singleton().GetUserActivity().IsRaceOpen(ActivityType.ACTIVITY_TYPE_WORLD_LEAGUE))
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(
                Localization.Get("UITIP_HINT"),
                Localization.Get("RACE_CONTROL_3"),
                new string[] { Localization.Get("UITIP_SUBMIT") }, null, null,
                null, true, true));

            SendQuit();
            return;
        }

        // Compares every ordered pair of items, so any two players sharing a record path end the
        // match. For example, items with paths A, B, A match at i=0, j=2.
        for (int i = 0; i < m_itemInfoList.Count; i++)
        {
            for (int j = 0; j < m_itemInfoList.Count; j++)
            {
                if (i == j)
                    continue;

                if (m_itemInfoList[i].path == m_itemInfoList[j].path)
                {
                    SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(
                    Localization.Get("RACE_CONTROL_12"),
                    Localization.Get("WorldLeague_4"),
                    new string[] { Localization.Get("UITIP_SUBMIT") }, null, null,
                    null, true, true));

                    SendQuit();
                    return;
                }
            }
        }


        LogManager.Log("开请求进比赛");
        // Hides the tag-362 tip so no failure tip stays open over the race.
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UITIP_BY_TAG, 362);
        ReqTransferScene();
    }

    private object OnHandleDownloadFailed(object pSender)
    {
        isLoadFailed = true;
        return null;
    }
    private object OnUserChange(object pSender)
    {
        // Takes the first entry returned for the new world grade, so the level used by the
        // transfer and enter-scene checks follows the current grade.
        currentLevelData = DataConfigLevel.Singleton().GetTargetRaceInfo(
                    CompetitionType.eWORLD_COMPETITION, DataUserManager.Singleton().GetUserInfo().world_grade)[0];
        return null;
    }
    void Update()
    {
        // The if/else chain handles one flag per frame in this order: success, then failure, then
        // the countdown.
        if (isLoadSucc)
        {
            isLoadSucc = false;
            // The next step runs after 0.6 seconds rather than on this frame.
            Invoke("loadSucc", 0.6f);
        }
        else if (isLoadFailed)
        {
            isLoadFailed = false;
            MaskControl(false);
            UITipShowInfo info = new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("WorldLeague_1"), new string[] { Localization.Get("UITIP_SUBMIT") }, null, null, null, true, true);
            // Tag 362 lets the success handler and startGame close this tip later.
            info.m_Tag = 362;
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, info);
        }
        else if (isPlayerDataLoaded)
        {
            // Locks the cancel button on every countdown frame, which overrides the re-enable in
            // RefreshPlayersPanelInfo.
            cancelButton.SetEnable(false);
            cancelButton.tweenTarget.GetComponent<UISprite>().m_IsGray = true;
            lessTime -= UnityEngine.Time.deltaTime;
            if (lessTime <= 0)
            {
                // isReqChangeScene keeps startGame to one call, even though this branch keeps
                // running every frame after time runs out.
                if (!isReqChangeScene)
                {
                    startGame();
                    isReqChangeScene = true;
                }
                MaskControl(false);
            }
            else
            {
                MaskControl(true);
                // The cast truncates, so 4.7 seconds shows as 4 and the last second before zero
                // shows 0.
                countDownLabel.text = "" + (int)lessTime;
            }
        }

    }
    /// <summary>
    /// 发送匹配协议，加入线上匹配队列
    /// </summary>
    private void SendJoin()
    {
        ReqWorldMaching req = new ReqWorldMaching();
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_WORLD_MACHING, req);

    }
    private void NoRepEnterScene()
    {
        // Runs from the ten-second timer set in ShowUI unless OnHandleRepEnterScene cancels it
        // first.
        LogManager.Log("由于服务器长时间没应答，你已经自动退出房间！");
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(
                 Localization.Get("UITIP_HINT"),
                 Localization.Get("RACE_ONLINE_CANNOTENTER"),
                 new string[] { Localization.Get("COMMON_KNOW") }, null, TipControl,
                 null, true, true));
        MaskControl(false);

    }
    void TipControl(int vIndex, object vObj)
    {

        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_TOTAL_LOGOUT, null);

    }

    private void QuitRoom(GameObject arg)
    {
        //关闭界面
        SendQuit();
    }
    private void SendQuit()
    {
        // Leaving is a transfer to a fixed scene object. The enter-scene reply for the main scene
        // then hides this panel.
        ReqTransfer req = new ReqTransfer();
        req.dst_scene_obj_idx = 1000;
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_TRANSFER, req);
    }
    private object OnHandleWorldMachingList(object pSender)
    {
        m_machingListInfo = pSender as RepCompWorldMachingList;
        if (m_machingListInfo == null) return null;
        // Reads num entries from infoList and keeps every one whose character ID differs from the
        // local user's.
        for (int i = 0; i < m_machingListInfo.num; i++)
        {
            ClientWorldMachingInfo tmpInfo = m_machingListInfo.infoList[i];
            if (tmpInfo.char_idx != DataUserManager.Singleton().GetUserInfo().ID)
            {
                m_serveInfoList.Add(tmpInfo);
            }
          
        }
        // Starts the download chain with the first opponent; each later download is started from
        // loadSucc.
        loadPlayerData();

        return null;
    }

    private WorldLeagueItemInfo getWorldLeagueItemInfo(ClientWorldMachingInfo info)
    {

        WorldLeagueItemInfo itemInfo = new WorldLeagueItemInfo();
        // Robots take their ID, name and icon from the league AI config for char_idx; real players
        // take them from the matching entry.
        if (info.is_robot == 1)
        {
            LeagueAIConfigInfo cinfo = DataConfigLeagueAI.Singleton().GetConfigInfo(info.char_idx);
            itemInfo.char_id = cinfo.ID;
            itemInfo.Name = cinfo.Name;
            // Icon keeps only the parity of the icon number as text, so icon 7 gives "1" and 4
            // gives "0".
            itemInfo.Icon = cinfo.Icon % 2 + "";
            itemInfo.headID = (byte)cinfo.Icon;
        }
        else
        {
            itemInfo.char_id = info.char_idx;
            itemInfo.Name = info.name;
            itemInfo.Icon = info.avatar_idx % 2 + "";
            itemInfo.headID = info.avatar_idx;
        }
        itemInfo.path = curPath;

        return itemInfo;
    }

    private bool loadPlayerData()
    {
        // Returns true when an opponent remains at m_curLoadIndex and its download was started. It
        // returns false once the index reaches the list's count, which tells loadSucc that loading
        // is finished.
        if (m_serveInfoList.Count > m_curLoadIndex)
        {
           
            m_curLoadInfo = m_serveInfoList[m_curLoadIndex];
            // A robot's record path comes from its config Path and a real player's from the host
            // field; a robot with no config sends no download request.
            if (m_curLoadInfo.is_robot == 1)
            {
                LeagueAIConfigInfo cinfo = DataConfigLeagueAI.Singleton().GetConfigInfo(m_curLoadInfo.char_idx);
                if (cinfo != null)
                {
                    SendEvent(GameEvent.SysEvent.EVENT_SYS_RECORDPATH_DOWNLOAD, cinfo.Path);
                }
            }
            else
            {
                SendEvent(GameEvent.SysEvent.EVENT_SYS_RECORDPATH_DOWNLOAD, m_curLoadInfo.host);
            }


            return true;
        }
        return false;
     
    }

    private object OnHandleRepEnterScene(object pSender)
    {
        MaskControl(false);
        // Any enter-scene reply stops the no-reply timeout.
        CancelInvoke("NoRepEnterScene");
        EnterScene Info = pSender as EnterScene;
        //进联机匹配场景
        if (Info.location.scene_type_idx == (uint)SceneType.WORLD_MCH_SHANGHAI_WAIT)
        {
            SceneResLoaded req = new SceneResLoaded();
            SendEvent(GameEvent.WebEvent.kMSGIDX_SCENE_RES_LOADED, req);
        }
        //回到起始场景
        else if (Info.location.scene_type_idx == (uint)SceneType.SCENE_MAIN)
        {
            // A relogin that lands back in the main scene also shows a no-network tip before the
            // panel hides itself.
            if (NetReLoginFlow.Singleton().GetIsRelogin())
            {
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(
                    Localization.Get("UITIP_HINT"),
                    Localization.Get("RACE_ONLINE_NONET"),
                    new string[] { Localization.Get("COMMON_KNOW") }, null, null,
                    null, true, true));
            }
            SceneResLoaded req = new SceneResLoaded();
            SendEvent(GameEvent.WebEvent.kMSGIDX_SCENE_RES_LOADED, req);
            SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, name);
        }
        else if (Info.location.scene_type_idx == currentLevelData.ID)
        {
            // StartLevel runs first because it can create mCacheSendInfo, which the following
            // lines fill.
            StartLevel();
            mCacheSendInfo.Parm = Info.location.scene_obj_idx;
            mCacheSendInfo.IsAutoDrive = GlobalConst.IsAutoDriveInPVP;
            mCacheSendInfo.ID = currentLevelData.ID;
            mCacheSendInfo.MainType = (uint)currentLevelData.MainType;
            mCacheSendInfo.SubType = currentLevelData.ExType;
            mCacheSendInfo.MapPrefab = currentLevelData.MapPrefab.ToString();
            // MatchParam_Value holds time first and laps second, with defaults of 2 laps and 600
            // seconds. For example, [300] gives 300 seconds and 2 laps.
            mCacheSendInfo.LimitLap = currentLevelData.MatchParam_Value.Length >= 2 ? currentLevelData.MatchParam_Value[1] : 2;
            mCacheSendInfo.LimitTime = (float)(currentLevelData.MatchParam_Value.Length >= 1 ? currentLevelData.MatchParam_Value[0] : 600);
            mCacheSendInfo.IsSupple = currentLevelData.PathDirector;
            SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL, mCacheSendInfo);
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIMainGame");
        }
       


        return null;
    }

     

    void RefreshPlayersPanelInfo()
    {
        // Children are destroyed from the last index down, because DestroyImmediate removes each
        // child at once and would shift the indices of a forward loop.
        for (int i = grid.transform.childCount - 1; i >= 0; i--)
        {
            if(grid.transform.GetChild(i)==null)
            {
                LogManager.LogError("grid.transform.GetChild("+i+") is null!");
            }
            DestroyImmediate(grid.transform.GetChild(i).gameObject);
        }
        GameObject newPlayer;
        int ColumnNum = 0;
        for (int i = 0; i < m_itemInfoList.Count; i++)
        {
           
            //管理玩家信息的元素
            newPlayer = CreateNewItem(ColumnNum);

            if(newPlayer.GetComponent<UIWorldLeaguePlayerItem>()==null)
            {
                LogManager.LogError("newPlayer.GetComponent<UIWorldLeaguePlayerItem>("+i+") is null!");
            }
            newPlayer.GetComponent<UIWorldLeaguePlayerItem>().ShowPlayerInfo(m_itemInfoList[i]);
            ColumnNum++;
        }

        //剩余位置显示为问号
        for (; ColumnNum < m_ColumnLimit; ColumnNum++)
        {
            GameObject newAlphaPlayer = CreateNewAlphaItem();
            newAlphaPlayer.GetComponent<UIWorldLeaguePlayerItem_Alpha>().ShowPlayerInfo(ColumnNum < 4);
        }

        grid.Reposition();

        // Uses NGUI color tags, and the count is shown out of a fixed 4, for example "2/4".
        playerCount.text = "[c7b083]" + Localization.Get("RACE_CONTROL_14") + "[0fa1df]" + " " + m_itemInfoList.Count + "/4"+"[-]";
        textLabel.text = Localization.Get("RACE_CONTROL_13");

        // Re-enables cancel after each rebuild; during the countdown, Update disables it again
        // every frame.
        cancelButton.SetEnable(true);
        cancelButton.tweenTarget.GetComponent<UISprite>().m_IsGray = false;
    }
    /// <summary>
    /// 玩家开始比赛
    /// </summary>
    protected void ReqTransferScene()
    {

        //直接进入比赛场景
        ReqTransfer req = new ReqTransfer();
        // Requests the scene whose type is the chosen level's ID; the matching enter-scene reply
        // starts StartLevel.
        req.dst_scene_type_idx = currentLevelData.ID;
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_TRANSFER, req);
        
        //记录选择车的等级
        DataUserManager.Singleton().GetUserInstance().worldLeagueGradeRecord = DataUserManager.Singleton().GetUserInfo().world_grade;
    }

    public override void ShowUI(object pSender)
    {
        //发协议加入相应房间
        SendJoin();
        // The level is picked before the timeout is armed and the local player is shown, so the
        // enter-scene checks have it.
        currentLevelData = DataConfigLevel.Singleton().GetTargetRaceInfo(
                    CompetitionType.eWORLD_COMPETITION, DataUserManager.Singleton().GetUserInfo().world_grade)[0];
        Invoke("NoRepEnterScene", 10f);

        // The local player's item is added first and, unlike opponents, gets a signature and no
        // record path.
        WorldLeagueItemInfo info = new WorldLeagueItemInfo();
        info.char_id = DataUserManager.Singleton().GetUserInfo().ID;
        info.Name = DataUserManager.Singleton().GetUserInfo().UserName;
        info.Icon = DataUserManager.Singleton().GetUserInfo().pic_id%2+"";
        info.headID = DataUserManager.Singleton().GetUserInfo().pic_id;
        info.sginName = DataUserManager.Singleton().GetUserInfo().sign_name;
        m_itemInfoList.Add(info);
        RefreshPlayersPanelInfo();

    }
    void MaskControl(bool open)
    {
        preMask.SetActive(open);
    }
    private void OnClickReturn()
    {
        LogManager.Log("返回！");
        SendQuit();
    }
    private object OnHandleWebReloginReady(object pSender)
    {
        LogManager.Log("网络断开，退出房间并返回上一个界面！");
        ShowUIInfo uiInfo = new ShowUIInfo();
        uiInfo.UIName = "UIMainInterface";
        // After a relogin, the main interface is shown.
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, uiInfo);
        return null;

    }

    /// <summary>
    /// 创建一个新的物件
    /// </summary>
    /// <param name="itemID">新的物件ID号</param>
    /// <returns></returns>
    protected GameObject CreateNewItem(int itemID)
    {
        if (itemPrefab == null)
        {
            UnityEngine.Debug.LogError("Waring:NO Item Prefab!");
            return null;
        }


        // The new item is placed under the grid on the grid's layer, with position and scale
        // reset; grid.Reposition later lays it out.
        GameObject item = UnityEngine.GameObject.Instantiate(itemPrefab) as GameObject;
        item.transform.parent = grid.transform;
        NGUITools.SetLayer(item, grid.gameObject.layer);
        item.transform.localPosition = UnityEngine.Vector3.zero;
        item.transform.localScale = UnityEngine.Vector3.one;
        item.name = itemID.ToString();
        return item;
    }

    protected GameObject CreateNewAlphaItem()
    {

        if (item_AlphaPrefab == null)
        {
            LogManager.Log( "Waring:NO Item_Alpha Prefab!");
            return null;
        }


        GameObject item = UnityEngine.GameObject.Instantiate(item_AlphaPrefab) as GameObject;
        item.transform.parent = grid.transform;
        NGUITools.SetLayer(item, grid.gameObject.layer);
        item.transform.localPosition = UnityEngine.Vector3.zero;
        item.transform.localScale = UnityEngine.Vector3.one;
        item.name = "ZAlphaItem";
        return item;
    }


    private void StartLevel()
    {
        //初始化数据
        LogManager.Log("服务端玩家赛车数据！");
        // Built only when no cached setup exists; later calls reuse the same object and add to its
        // lists.
        if (mCacheSendInfo == null)
        {
            mCacheSendInfo = new DataLevelSendInfo();
            mCacheSendInfo.IsCouldOverTake = false;
            DataUserCarPort mCarPortInfo = DataUserManager.Singleton().GetUserCarPort();
            mCacheSendInfo.mMainCharacterInfo = new List<DataLevelCarSendInfo>();
            mCacheSendInfo.mEnemyInfo = new List<DataLevelEnemySendInfo>();
        }
        // The local player's car, parts, skills and skin all come from the world match config for
        // this level, not from the user's own garage.
        WorldMatchCfg worldMatchCfg = DataConfigWorldMatch.Singleton().GetCfgInfo(currentLevelData.ID);

        DataLevelCarSendInfo playerInfo = new DataLevelCarSendInfo();

        var tmpMainUnitList = new List<uint>();
        var tmpSubUnitList = new List<uint>();
        for (int i = 0; i < worldMatchCfg.MainUnitList.Count; i++)
        {
            tmpMainUnitList.Add(worldMatchCfg.MainUnitList[i]);
        }
        for (int i = 0; i < worldMatchCfg.SubUnitList.Count; i++)
        {
            tmpSubUnitList.Add(worldMatchCfg.SubUnitList[i]);
        }

        playerInfo.CarID = worldMatchCfg.CarID;
        // Skill levels are read by position and default to 0 when missing. For example, a
        // three-entry SkillLevel leaves both No2 levels at 0.
        playerInfo.ControlLevel = worldMatchCfg.SkillLevel.Length > 0 ? worldMatchCfg.SkillLevel[0] : 0;
        playerInfo.DriveLevel = worldMatchCfg.SkillLevel.Length > 1 ? worldMatchCfg.SkillLevel[1] : 0;
        playerInfo.DriftLevel = worldMatchCfg.SkillLevel.Length > 2 ? worldMatchCfg.SkillLevel[2] : 0;
        playerInfo.No2Level_2 = worldMatchCfg.SkillLevel.Length > 3 ? worldMatchCfg.SkillLevel[3] : 0;
        playerInfo.No2Level_3 = worldMatchCfg.SkillLevel.Length > 4 ? worldMatchCfg.SkillLevel[4] : 0;
        playerInfo.Pos = 0;
        playerInfo.UserID = DataUserManager.Singleton().GetUserInfo().ID;
        playerInfo.PictureId = DataUserManager.Singleton().GetUserInfo().pic_id;
        playerInfo.ActiveNet = JalvoLiaCarNetType.None;
        playerInfo.IsRecordPath = true;
        playerInfo.mRuneList = RuneDataManager.Instance.mCellList;
        // Car unit info, and with it the skin, is set only when both unit lists have entries.
        if (tmpMainUnitList.Count > 0 && tmpSubUnitList.Count > 0)
        {
            playerInfo.UnitInfo = new DataCarInfo(0, playerInfo.CarID, 0, tmpMainUnitList.ToArray(), tmpSubUnitList.ToArray());
            playerInfo.UnitInfo.m_PaintInfo = new NotifyRaceCarSuitPaintList();
            // Picks one skin index at random from SkinList for the local car.
            playerInfo.UnitInfo.m_PaintInfo.curr_idx = worldMatchCfg.SkinList[UnityEngine.Random.Range(0, worldMatchCfg.SkinList.Count)];
        }
        mCacheSendInfo.mMainCharacterInfo.Add(playerInfo);

        for (int i = 0; i < m_itemInfoList.Count; i++)
        {
            // Every item other than the local user becomes an opponent with the same configured
            // car and skills, replaying that item's downloaded record path.
            if (m_itemInfoList[i].char_id != DataUserManager.Singleton().GetUserInfo().ID)
            {
                DataLevelEnemySendInfo playerInfo1 = new DataLevelEnemySendInfo();
                playerInfo1.ControlLevel = worldMatchCfg.SkillLevel.Length > 0 ? worldMatchCfg.SkillLevel[0] : 0;
                playerInfo1.DriveLevel = worldMatchCfg.SkillLevel.Length > 1 ? worldMatchCfg.SkillLevel[1] : 0;
                playerInfo1.DriftLevel = worldMatchCfg.SkillLevel.Length > 2 ? worldMatchCfg.SkillLevel[2] : 0;
                playerInfo1.No2Level_2 = worldMatchCfg.SkillLevel.Length > 3 ? worldMatchCfg.SkillLevel[3] : 0;
                playerInfo1.No2Level_3 = worldMatchCfg.SkillLevel.Length > 4 ? worldMatchCfg.SkillLevel[4] : 0;
                playerInfo1.CarID = worldMatchCfg.CarID;
                if (tmpMainUnitList.Count > 0 && tmpSubUnitList.Count > 0)
                {
                    playerInfo1.UnitInfo = new DataCarInfo(0, playerInfo.CarID, 0, tmpMainUnitList.ToArray(), tmpSubUnitList.ToArray());
                    // Skin type 3 gives each opponent an even chance of a paint color set or a
                    // skin, type 2 always gives a skin, and other types leave both unset.
                    if (worldMatchCfg.SkinType == 3)
                    {
                        if (UnityEngine.Random.Range(0, 100) < 50)
                        {
                            playerInfo1.UnitInfo.m_ColorInfo = GetColorInfo(worldMatchCfg.PaintList[UnityEngine.Random.Range(0, worldMatchCfg.PaintList.Count)]);
                        }
                        else
                        {
                            playerInfo1.UnitInfo.m_PaintInfo = new NotifyRaceCarSuitPaintList();
                            playerInfo1.UnitInfo.m_PaintInfo.curr_idx = worldMatchCfg.SkinList[UnityEngine.Random.Range(0, worldMatchCfg.SkinList.Count)];
                        }
                    }
                    else if (worldMatchCfg.SkinType == 2)
                    {
                        playerInfo1.UnitInfo.m_PaintInfo = new NotifyRaceCarSuitPaintList();
                        playerInfo1.UnitInfo.m_PaintInfo.curr_idx = worldMatchCfg.SkinList[UnityEngine.Random.Range(0, worldMatchCfg.SkinList.Count)];
                    }
                }
                playerInfo1.CharacterLevel = 0;
                playerInfo1.UserName = m_itemInfoList[i].Name;
                playerInfo1.PictureId = m_itemInfoList[i].headID;
                playerInfo1.PlayRecordPath = m_itemInfoList[i].path;
                // Positions follow list order: the local player is 0, and each opponent takes the
                // number of entries already added, so opponents get 1, 2, 3.
                playerInfo1.Pos = mCacheSendInfo.mMainCharacterInfo.Count + mCacheSendInfo.mEnemyInfo.Count;
                mCacheSendInfo.mEnemyInfo.Add(playerInfo1);
            }
        }
    }
    DataLevelSendInfo mCacheSendInfo;
    SRaceCarColorInfo GetColorInfo(List<CarPaintConfigInfo> PaintList)
    {
        SRaceCarColorInfo colorInfo = new SRaceCarColorInfo();
        // Needs at least six paint entries and reads the first string of each list. The first two
        // entries color the body rim, and entries 2 to 5 give pattern and color for the sides,
        // top, front and back. byte.Parse throws on text that is not a number from 0 to 255.
        colorInfo.body_rim.color_1 = byte.Parse(PaintList[0].Body_RGB_list[0]);
        colorInfo.body_rim.color_2 = byte.Parse(PaintList[1].Body_RGB_list[0]);
        colorInfo.both_sides.color_1 = byte.Parse(PaintList[2].Graph_ID_list[0]);
        colorInfo.both_sides.color_2 = byte.Parse(PaintList[2].Graph_RGB_list[0]);
        colorInfo.top.color_1 = byte.Parse(PaintList[3].Graph_ID_list[0]);
        colorInfo.top.color_2 = byte.Parse(PaintList[3].Graph_RGB_list[0]);
        colorInfo.front_cover.color_1 = byte.Parse(PaintList[4].Graph_ID_list[0]);
        colorInfo.front_cover.color_2 = byte.Parse(PaintList[4].Graph_RGB_list[0]);
        colorInfo.back_cover.color_1 = byte.Parse(PaintList[5].Graph_ID_list[0]);
        colorInfo.back_cover.color_2 = byte.Parse(PaintList[5].Graph_RGB_list[0]);
        return colorInfo;
    }
}
