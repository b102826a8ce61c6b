/*
 * Runs a networked PVP race on top of GameSceneMainGame, turning server instance-update messages
 * into fight and UI events. After resources load, a 35-second watchdog runs in Update until a
 * combat-ready message arrives. If it runs out, a tip leads back to the main scene. When the local
 * race ends, OnListenGameOver reports the player's time and distance and starts an 8-second lose
 * countdown. The server's combat-calc message is cached in mCacheResult, and UpdateInstanceResult
 * builds the ranked result screen from it once mIsGameEnd is set.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

using zenvodor.app.scene;
using zenvodor.app.activity;
using static zenvodor.protocol.c2ss;
using static zenvodor.protocol.ss2c;

public class GameSceneMainPVP : GameSceneMainGame
{
    //Server参数
    public UInt32 Server_Scene_Object_ID = 0;
    /// <summary>
    /// Read from Parm_B of the level argument in InitSceneStart and reported as the result's sub
    /// type.
    /// </summary>
    public PvpModel mPvpModel; // 模式类型：多人单挑/AI单挑
    private bool mIsOtherFinish = false;
    /// <summary>
    /// Non-null once the server's combat-calc message arrives; GetIsReceiveResult reports this and
    /// OnListenGameOver stops sending once it is set.
    /// </summary>
    private NotifyInstanceInfoUpdate mCacheResult;
    /// <summary>
    /// Latch set by InitPVPLoseTimer; nothing in this class clears it, so the countdown starts at
    /// most once per scene instance.
    /// </summary>
    private bool mIsRefreshLoseTimer = false;
    /// <summary>
    /// Seconds left in the lose countdown, reduced by Time.deltaTime each frame in UpdateLoseTime.
    /// </summary>
    private float mLoseTimer = 0;
    /// <summary>
    /// Load watchdog in seconds; any negative value means it is off. InitSceneOver arms it and a
    /// combat-ready message or expiry sets it back to -1.
    /// </summary>
    private float mLoadedTimer = -1;
    /// <summary>
    /// Last whole second sent to the UI. Starting at -1 guarantees the first countdown value is
    /// sent.
    /// </summary>
    private int CacheLoseTime = -1;

    protected override void Awake()
    {
        // Only flags the scene as network-connected.
        IsConnectNet = true;
    }

    public override void InitSceneStart(object pSender)
    {
        // The cast throws unless pSender is a DataLevelSendInfo.
        DataLevelSendInfo mArg = (DataLevelSendInfo)pSender;
        mPvpModel = (PvpModel)mArg.Parm_B;
        // Level data is handled in a coroutine, so the init-start event below is sent before
        // loading finishes.
        StartCoroutine(this.OnHandleReceiveLevelData(pSender));
        SoundManager.Singleton().m_SoundBackground.PlaySoundBackground(m_ID);
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL_START, this);
    }

    public override void InitSceneOver()
    {
        // Tells the server that resources are loaded. In debug PVP the finish event fires at once
        // and no watchdog runs. Otherwise the finish waits for ET_INTO_COMBAT_READY in
        // OnHandlePVPInfo.
        SceneResLoaded pReqData = new SceneResLoaded();
        SendEvent(GameEvent.WebEvent.kMSGIDX_SCENE_RES_LOADED, pReqData);
        if (GlobalConst.IsDebugPVP) {
            SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL_FINISH, m_MainType);
        }
        if (!GlobalConst.IsDebugPVP) {
            mLoadedTimer = 35f;
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Handlers receive messages only while the component is enabled and are removed in
        // OnDisable. The change-scene reply is accepted but ignored.
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_INSTANCE_UDPATE, OnHandlePVPInfo);
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_CHANGE_PVP_SCENE, OnHandleRepEnterScene);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_INSTANCE_UDPATE, OnHandlePVPInfo);
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_CHANGE_PVP_SCENE, OnHandleRepEnterScene);
    }


    

    /// <summary>
    /// Returning null here and in OnHandleGameContinue makes pause and resume requests do nothing
    /// in this scene.
    /// </summary>
    protected override object OnHandleGameStop(object pSender)
    {
        return null;
    }

    protected override object OnHandleGameContinue(object pSender)
    {
        return null;
    }

    protected override object OnHandleReLogin(object pSender)
    {
        // On relogin only the loading block is hidden; nothing is resent.
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_LOADING_BLOCK, -1f);
        return null;
    }

    /// <summary>
    /// Dispatches on the message type. Combat ready finishes level init and disarms the watchdog.
    /// Combat calc caches the result and calls SetGameOver(false) on every car. Player quit marks
    /// that player's car as disconnected. Combat over starts the lose countdown. Other types are
    /// ignored.
    /// </summary>
    private object OnHandlePVPInfo(object pSender)
    {
        NotifyInstanceInfoUpdate _Mag = (NotifyInstanceInfoUpdate)pSender;

        if (_Mag.type == InstanceEventType.ET_INTO_COMBAT_READY) {
            SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL_FINISH, m_MainType);
            // Disarming here means the timeout tip in Update can no longer appear.
            mLoadedTimer = -1;
        } else if (_Mag.type == InstanceEventType.ET_ING_COMBAT_CALC) {
            // Caching makes GetIsReceiveResult true, and UpdateInstanceResult then builds the
            // result screen once mIsGameEnd is set.
            mCacheResult = _Mag;
            for (int i = 0; i < m_GameCarList.Count; i++) {
                m_GameCarList[i].SetGameOver(false);
            }
        } else if (_Mag.type == InstanceEventType.ET_ING_PLAYER_QUIT) {
            for (int i = 0; i < m_GameCarList.Count; i++) {
                // Only the first car with the quitting charid is flagged. The cast throws if that
                // car is not a GameCarNetWork.
                if (m_GameCarList[i].mUserID == _Mag.m_combat_player_quit.charid) {

                    ((GameCarNetWork)m_GameCarList[i]).SetNetIsBreak(true);
                    break;
                }
            }
        } else if (_Mag.type == InstanceEventType.ET_ING_COMBAT_OVER) {
            InitPVPLoseTimer();
        }
        return null;
    }

    /// <summary>
    /// Idempotent: the first call from the combat-over message or from OnListenGameOver starts the
    /// countdown at 8 seconds, and later calls return at once.
    /// </summary>
    public void InitPVPLoseTimer()
    {
        if (mIsRefreshLoseTimer) {
            return;
        }
        mLoseTimer = 8f;
        mIsRefreshLoseTimer = true;
    }

    private object OnHandlePVPOver(object pSender)
    {
        InitPVPLoseTimer();
        return null;
    }

    /// <summary>
    /// Each frame the whole-second value is shown before the decrement. For example, starting at 8
    /// the UI gets 8, 7 … 0. At 0.3 it shows 0, drops to -0.1, and then stops.
    /// </summary>
    private void UpdateLoseTime()
    {
        if (!mIsRefreshLoseTimer) {
            return;
        }
        if (mLoseTimer < 0) {
            return;
        }

        ShowTxt((int)mLoseTimer);
        mLoseTimer -= Time.deltaTime;
    }

    /// <summary>
    /// Sends the hint event only when the truncated second changes, not every frame.
    /// </summary>
    private void ShowTxt(int LoseTime)
    {
        if (LoseTime != CacheLoseTime) {
            //变化
            CacheLoseTime = LoseTime;
            SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_HINT_PVP_LOSE_TIME, CacheLoseTime);
        }
    }
    /// <summary>
    /// Linear search by mUserID; returns the first match or null.
    /// </summary>
    protected GameCarPathNode GetGameCarWithUserID(uint ID)
    {
        for (int i = 0; i < m_GameCarList.Count; i++) {
            if (m_GameCarList[i].mUserID == ID) {
                return m_GameCarList[i];
            }
        }
        return null;
    }

    protected override bool GetIsReceiveResult()
    {
        return mCacheResult != null;
    }

    protected override void UpdateInstanceResult()
    {
        // Clearing mIsGameEnd right after this check means the result screen is built once per
        // race end.
        if (!GetIsReceiveResult() || !mIsGameEnd) {
            return;
        }

        mIsGameEnd = false;
        LogManager.Log("UpdateInstanceResult");
        StructResult_Info mStruct = new StructResult_Info();


        mStruct.m_ID = m_ID;
        mStruct.m_MainType = m_MainType;
        mStruct.m_SubType = (uint)mPvpModel;
        mStruct.m_LevelIndex = levelIndex;
        mStruct.m_GoldCount = mCacheResult.m_combat_over.copper;
        mStruct.m_Honor = mCacheResult.m_combat_over.honor;
        mStruct.m_PlayerInfo.Name = m_GameCarPlayer.mParameter.m_Info.Name;
        mStruct.m_PlayerInfo.m_Number = m_GameCarPlayer.mCurrentRankNumber;
        // The player's time is in hundredths of a second, while opponent times below are in
        // thousandths. For example, 83.456 s gives 8345 here and 83456 for a car entry.
        mStruct.m_PlayerInfo.m_CostTime = (int)(m_GameCarPlayer.mCurrentMoveTime * 100f);
        mStruct.m_PlayerInfo.m_CollideTimes = m_GameCarPlayer.mCollideTimes;
        mStruct.m_PlayerInfo.m_CurrentNo2Times = m_GameCarPlayer.mCurrentNo2Times;
        mStruct.m_PlayerInfo.m_CurrentMaxSpeed = (int)m_GameCarPlayer.mCurrentMaxSpeed;
        mStruct.rankInfo = this.rankInfo;

        // The first argument is 2 when more than two cars race and 1 otherwise. For example, 4
        // cars give 2 and 2 cars give 1.
        DataConfigPVPReward.Singleton().GetPVPRewardValue((uint)(m_GameCarList.Count > 2 ? 2 : 1), (uint)m_GameCarPlayer.mParameter.m_Info.Quality);

        int mCarPlayerRank = 0;
        bool mIsFinish = false;

        // First pass follows the server's rank_list, skipping 0 entries but still counting their
        // index. With [0, 7, 9], car 7 gets number 2 and car 9 gets number 3. A listed player is
        // marked finished even if no car object matches the ID.
        List<GameCarPathNode> mListCarsInfo = new List<GameCarPathNode>();
        for (int i = 0; i < mCacheResult.m_combat_over.rank_list.Length; i++) {
            if (mCacheResult.m_combat_over.rank_list[i] != 0) {
                GameCarPathNode mCar = GetGameCarWithUserID(mCacheResult.m_combat_over.rank_list[i]);
                LogManager.Log((mCar != null ? mCar.name : "null") + " " + mCacheResult.m_combat_over.rank_list[i]);
                if (mCar != null) {
                    StructResult_Car_AI mResultAI = new StructResult_Car_AI();
                    mResultAI.Name = mCar.mUserName;
                    mResultAI.m_UserId = mCar.mUserID;
                    mResultAI.m_picId = mCar.mPictureId;
                    mResultAI.m_Number = i + 1;
                    mResultAI.m_CostTime = (int)(mCar.mCurrentRealMoveTime * 1000f);
                    mStruct.m_AIInfo.Add(mResultAI);
                    mListCarsInfo.Add(mCar);
                }
                if (mCacheResult.m_combat_over.rank_list[i] == m_GameCarPlayer.mUserID) {
                    mCarPlayerRank = i + 1;
                    mIsFinish = true;
                }
            }
        }

        // Fills the remaining slots with unlisted cars in m_GameCarList order, one per slot, with
        // CostTime -1. For example, with 4 cars and 2 ranked by the server, slots 3 and 4 go to
        // the other two cars. If the player lands here, the player is unfinished.
        for (int i = mStruct.m_AIInfo.Count; i < m_GameCarList.Count; i++) {
            for (int j = 0; j < m_GameCarList.Count; j++) {
                if (mListCarsInfo.Contains(m_GameCarList[j]) == false) {
                    StructResult_Car_AI mResultAI = new StructResult_Car_AI();
                    mResultAI.Name = m_GameCarList[j].mUserName;
                    mResultAI.m_UserId = m_GameCarList[j].mUserID;
                    mResultAI.m_Number = i + 1;
                    mResultAI.m_CostTime = -1;
                    mResultAI.m_picId = m_GameCarList[j].mPictureId;
                    mStruct.m_AIInfo.Add(mResultAI);
                    mListCarsInfo.Add(m_GameCarList[j]);
                    LogManager.Log(mResultAI.m_Number);
                    if (m_GameCarPlayer.mUserID == m_GameCarList[j].mUserID) {
                        mCarPlayerRank = i + 1;
                        mIsFinish = false;
                    }
                    break;
                }
            }
        }

        try {
            // Walks upward from the entry just above the player, so each entry is compared with
            // one already adjusted. A time not below its successor's becomes that time minus
            // 200–2000 ms. For example, [50000, 49000, player 52000] leaves 49000 and lowers 50000
            // to about 48000.
            for (int i = mCarPlayerRank - 1 - 1; i >= 0; i--) {
                if (mStruct.m_AIInfo[i].m_CostTime > 0 && mStruct.m_AIInfo[i + 1].m_CostTime > 0 && mStruct.m_AIInfo[i].m_CostTime >= mStruct.m_AIInfo[i + 1].m_CostTime) {
                    //update order
                    mStruct.m_AIInfo[i].m_CostTime = mStruct.m_AIInfo[i + 1].m_CostTime - (int)(UnityEngine.Random.Range(0.2f, 2.0f) * 1000);
                }
            }
            // Below the player, any positive time not above its predecessor's becomes that time
            // plus 200–2000 ms, so shown times keep rising down the list. The player's own entry
            // is never changed.
            for (int i = mCarPlayerRank; i < mStruct.m_AIInfo.Count; i++) {
                if (mStruct.m_AIInfo[i].m_CostTime > 0 && mStruct.m_AIInfo[i].m_CostTime <= mStruct.m_AIInfo[i - 1].m_CostTime) {
                    //update order
                    mStruct.m_AIInfo[i].m_CostTime = mStruct.m_AIInfo[i - 1].m_CostTime + (int)(UnityEngine.Random.Range(0.2f, 2.0f) * 1000);
                }
            }
        } catch (Exception mErr) {
            // Index errors are logged and the result screen still opens with partly adjusted
            // times. An example is rank 0 making the second loop read index -1.
            LogManager.LogError(mCarPlayerRank + ":Sort PVP Ranking Error:" + mErr);
        }


        // The same StructResult_Info goes into both the PVP panel data and the ResultCountInfo
        // shown as UIResultCount.
        UIResultPVPInfo mPVPResult = new UIResultPVPInfo();
        mPVPResult.m_CarPlayerRank = mCarPlayerRank;
        mPVPResult.m_IsFinish = mIsFinish;
        mPVPResult.resultInfo = mStruct;
        mPVPResult.m_PlayerNum = this.GetPlayerNum();
        mPVPResult.carPlayerInfo = this.m_GameCarPlayer;

        // The server sends isFirstWin as a number, and only 1 counts as true.
        mPVPResult.isFirstWin = mCacheResult.m_combat_over.isFirstWin == 1;
        mPVPResult.pvp_win_streak_times = mCacheResult.m_combat_over.pvp_win_streak_times;
        
        ResultCountInfo mResult = new ResultCountInfo();
        mResult.m_RaceType = m_MainType;
        mResult.m_ResultInfo = mStruct;
        mResult.m_PVPInfo = mPVPResult;
        mResult.carPlayerInfo = this.m_GameCarPlayer;

        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, new ShowUIInfo("UIResultCount", mResult));
    }

    protected override void Update()
    {
        base.Update();
        UpdateLoseTime();

        if (mLoadedTimer < 0) {
            return;
        }
        // Counted in RealTime. When the value first crosses zero it is reset to -1, so the tip
        // with its single button appears once.
        mLoadedTimer -= RealTime.deltaTime;
        if (mLoadedTimer < 0) {
            mLoadedTimer = -1;
            UITipShowInfo mTip = new UITipShowInfo(
                     Localization.Get("UITIP_HINT"),
                     Localization.Get("MainGameHint_4"),
                     new String[] { Localization.Get("COMMON_KNOW") },
                     null,
                     GoToMainScene);
            mTip.m_Depth = 100;
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, mTip);

        }
    }

    /// <summary>
    /// Returns early if the server result is already cached. char_idx carries the player's ID only
    /// for MainCharacter or AI net types and is 0 otherwise. Time is sent in milliseconds and
    /// distance ×100; for example, 83.456 s and 1234.567 become 83456 and 123456.
    /// </summary>
    protected override object OnListenGameOver(object pSender)
    {
        if (mCacheResult != null) {
            return null;
        }
        mCacheIsSendResultToServer = true;
        mIsSuccess = (bool)pSender;
        ReqCalcPvpResult pReqData = new ReqCalcPvpResult();
        pReqData.char_idx = (m_GameCarPlayer.mCarNetType == JalvoLiaCarNetType.MainCharacter ||
            m_GameCarPlayer.mCarNetType == JalvoLiaCarNetType.AI) ? (uint)m_GameCarPlayer.mUserID : 0;
        pReqData.cost_time = (uint)(m_GameCarPlayer.mCurrentMoveTime * 1000f);
        pReqData.total_distance = (uint)(m_GameCarPlayer.mCurrentMoveDistance * 100f);
        pReqData.eject_use_info = m_GameCarPlayer.GetSuperSpeedUpUseCount();
        mIsStartCalInstanceTimer = true;
        // Car state is reported before the result request is sent, and the lose countdown starts
        // after it.
        SendReportCarState();
        SendEvent(GameEvent.WebEvent.kMSGIDX_CALC_PVP_RESULT, pReqData);
        InitPVPLoseTimer();
        return null;
    }

    /// <summary>
    /// Tip callback: hides loading, opens the main interface and starts the fixed level description
    /// built below. The same values are used by the qualifying scene's return path.
    /// </summary>
    private void GoToMainScene(int index, object vObj)
    {
        
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_LOADING_BLOCK, -1f);
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIMainInterface");
        DataLevelSendInfo mSendInfo = new DataLevelSendInfo();
        mSendInfo.ID = 1000;
        mSendInfo.MainType = 13;
        mSendInfo.SubType = 0;
        mSendInfo.MapPrefab = "Scene_0_1";
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL, mSendInfo);
    }

    private object OnHandleRepEnterScene(object arg)
    {
        return null;
    }

    /// <summary>
    /// Skips any base ready handling and sends the pre-start event directly.
    /// </summary>
    protected override object OnHandleGameReady(object pSender)
    {
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_PRE_START, null);
        return null;
    }

    protected override void InitLevel()
    {
        // Collects start anchors PVP_0, PVP_1 … up to 20, stopping at the first missing name. The
        // player shares anchor PVP_0 with AI slot 0. With no PVP_0, indexing the empty list
        // throws.
        for (int i = 0; i < 20; i++)
        {
            Transform mEnemyPos = OtherTool.GetChildWithName("PVP_" + i, this.transform);
            if (mEnemyPos == null)
            {
                break;
            }
            StartAIPosList.Add(mEnemyPos);
        }
        StartPlayerPosList.Add(StartAIPosList[0]);

        // NPC anchors are collected until the first missing NPCPos_ index.
        for (int i = 0; i < 88888; i++)
        {
            Transform mNPCPos = OtherTool.GetChildWithName("NPCPos_" + i, this.transform);
            if (mNPCPos == null)
            {
                break;
            }
            StartNPCPosList.Add(mNPCPos);
        }
    }

    protected override void InitMainCharacter(int Pos, int Number, DataLevelCarSendInfo Info, uint LapLimit, float LapTime, bool IsAutoDrive, bool IsSupple, float FixRotateFactor, bool IsOverMove, int CharacterLevel)
    {
        base.InitMainCharacter(Pos, Number, Info, LapLimit, LapTime, IsAutoDrive, IsSupple, FixRotateFactor, IsOverMove, CharacterLevel);
        // Disables the throttle on the last entry of m_UserCarList, taken to be the car base just
        // created.
        m_UserCarList[m_UserCarList.Count - 1].SetIsEnableThrottle(false);
    }

    protected override void InitEnemy(int EnemyCount, int Pos, int Number, DataLevelEnemySendInfo Info, uint LapLimit, float LapTime, bool IsCouldOverTake, float PropertyFixFactor, int CharacterLevel)
    {
        UnityEngine.Object _Object = ResourcesManager.Singleton().LoadGameCarObj(
                            "AI",
                            true);
        GameCarAI _Car = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate(_Object)).GetComponent<GameCarAI>();
        LogManager.Log(StartAIPosList[Pos]);
        // Parenting to the anchor and zeroing local values copies the anchor's pose. Reparenting
        // to the scene root keeps that world pose.
        _Car.transform.parent = StartAIPosList[Pos];
        _Car.transform.localPosition = Vector3.zero;
        _Car.transform.localEulerAngles = Vector3.zero;
        _Car.transform.localScale = Vector3.one;
        _Car.transform.parent = this.transform;
        _Car.gameObject.layer = LayerMask.NameToLayer("Enemy");

        // With UnitInfo the car takes its stats from it. Without it, stats are copied from Info
        // and InitParameter is called after them. ActiveNet 0 gives the car the start move speed,
        // and anything else passes -1.
        if (Info.UnitInfo != null) {
            _Car.InitCar(m_GameCarPlayer, Info.CarID, Pos, Info.UserID, Info.UserName, Number, Info.UnitInfo, LapLimit, LapTime, Info.ActiveNet == 0 ? GlobalConst.CAR_START_MOVE_SPEED : -1, IsCouldOverTake, Info.ActiveNet, Info.ModelID, 1f, CharacterLevel);
        }
        else {
            _Car.InitCar(m_GameCarPlayer, Info.CarID, Pos, Info.UserID, Info.UserName, Number, null, LapLimit, LapTime, Info.ActiveNet == 0 ? GlobalConst.CAR_START_MOVE_SPEED : -1, IsCouldOverTake, Info.ActiveNet, Info.ModelID, 1f, CharacterLevel);
            //PlayerProperty
            _Car.mParameter.mAcceleration = Info.Acceleration;
            _Car.mParameter.mAccelerationFactor = Info.AccelerationDecay;
            _Car.mParameter.mNo2SpeedUp = Info.N2OAccelerationUp;
            _Car.mParameter.mNo2MaxSpeedUp = Info.N2OMaxSpeedUp;
            _Car.mParameter.mMaxHP = Info.Hp;
            _Car.mParameter.mNo2MaxValue = Info.N2O;
            _Car.mParameter.InitParameter();
        }
        _Car.SetPictureID(Info.PictureId);
        _Car.SetControlLevel(Info.ControlLevel);
        _Car.SetDriverLevel(Info.DriveLevel);
        _Car.SetDriftLevel(Info.DriftLevel);
        _Car.SetNo2MaxSpeedLevel_2(Info.No2Level_2);
        _Car.SetNo2MaxSpeedLevel_3(Info.No2Level_3);
        _Car.SetControlByID(Info.ControlID);
        _Car.SetIsEnableThrottle(false);
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_ENEMY, _Car);
        _Car.name = "AI_" + Pos;
        // Racers go into both lists, while NPCs go only into m_AllGameCarList. That is why
        // GetPlayerNum and result ranking count racers only.
        m_GameCarList.Add(_Car);
        m_AllGameCarList.Add(_Car);
    }

    protected override void InitNPC(int Pos, UInt32 CarID)
    {
        // No NPCs are spawned without a path manager that has at least one road path.
        if (GameSceneCenterPathManager.Singleton() == null || GameSceneCenterPathManager.Singleton().GetRoadPath().Count <= 0)
        {
            return;
        }
        GameStartNPCPos mStartNPCPos = StartNPCPosList[Pos].GetComponent<GameStartNPCPos>();
        // An empty m_MainType filter matches every main type. Otherwise m_MainType must appear in
        // it, and the sub-type filter below works the same way.
        bool mHasTypeMatch = mStartNPCPos.m_MainType.Length > 0 ? false : true;
        for (int i = 0; i < mStartNPCPos.m_MainType.Length; i++)
        {
            if (m_MainType == (uint)mStartNPCPos.m_MainType[i])
            {
                mHasTypeMatch = true;
                break;
            }
        }

        bool mHasSubTypeMatch = mStartNPCPos.m_SubType.Length > 0 ? false : true;
        for (int i = 0; i < mStartNPCPos.m_SubType.Length; i++)
        {
            if (m_SubType == (uint)mStartNPCPos.m_SubType[i])
            {
                mHasSubTypeMatch = true;
                break;
            }
        }

        if (!mHasTypeMatch || !mHasSubTypeMatch)
        {
            return;
        }

        //获取所有的初始位置点
        List<StructNPCInitPos> mAllInitPos = mStartNPCPos.GetInitStartPos();
        // Spawns one NPC per initial position the anchor provides, each placed at that point under
        // the anchor's parent.
        for (int i = 0; i < mAllInitPos.Count; i++)
        {
            GameCarNPC car = ((GameObject)UnityEngine.Object.Instantiate(
                ResourcesManager.Singleton().LoadGameCarObj("NPC", true))).
                GetComponent<GameCarNPC>();
            StartNPCPosList[Pos].gameObject.layer = LayerMask.NameToLayer("Npc");
            OtherTool.FixTransformParent(StartNPCPosList[Pos], car.transform);
            car.transform.parent = StartNPCPosList[Pos].parent;
            car.transform.position = mAllInitPos[i].InitPos;
            car.InitCar(m_GameCarPlayer,
                mAllInitPos[i].CenterPath,
                mStartNPCPos.IsRevertPath,
                m_GameCarPlayer.transform,
                0,
                CarID,
                null,
                9999u,
                9999f,
                true);

            car.SetControlLevel(8u);
            car.SetControlLevel(8u);
            car.SetControlLevel(8u);
            car.name = "NPC_" + Pos;
            m_AllGameCarList.Add(car);
            SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_NPC, car);
        }
    }

    /// <summary>
    /// Counts m_GameCarList, which excludes NPCs added by InitNPC.
    /// </summary>
    public uint GetPlayerNum()
    {
        return (uint)(this.m_GameCarList.Count);
    }
}
