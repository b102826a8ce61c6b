/*
 * Runs one race scene: it turns a level description into spawned player, AI and NPC cars, keeps
 * two rankings current while the race runs, and turns the end of the race into server requests and
 * a result screen. InitSceneStart hands the level data to a coroutine that places cars on named
 * spawn children, waits briefly, releases every car and then calls InitSceneOver. Handlers
 * registered in OnEnable drive pause and a three-step resume countdown, relay car switching on lap
 * change, and the game-over path. Game over sends a state report and a result request; Update only
 * builds the result screen once both the server reply and the pre-end event have arrived. While
 * ranking refresh is on, Update also sends the main car's speed for verification on a timer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static zenvodor.protocol.ss2c;
using static zenvodor.protocol.c2ss;
using zenvodor.app.scene;

public class GameSceneMainGame : GameSceneBase
{
    #region 变量
    public static float CurrentTime;
    /// <summary>
    /// Filled by InitLevel with one entry, taken from StartAIPosList at the configured career
    /// index; locally driven main cars are placed here.
    /// </summary>
    public List<Transform> StartPlayerPosList = new List<Transform>();
    /// <summary>
    /// Spawn transforms StartPos_0 onward, found by name under this object. Enemies and
    /// network-driven main cars are placed on these by their Pos.
    /// </summary>
    public List<Transform> StartAIPosList = new List<Transform>();
    /// <summary>
    /// NPC spawn markers NPCPos_0 onward; their GameObjects are destroyed and the list cleared at
    /// the end of level loading, so InitNPC can only run during loading.
    /// </summary>
    public List<Transform> StartNPCPosList = new List<Transform>();
    /// <summary>
    /// Every main car created for this race, in creation order; only the current one is active, and
    /// SwitchMainPlayerCar advances through this order on lap change.
    /// </summary>
    [HideInInspector]
    public List<GameCarPlayer> m_UserCarList = new List<GameCarPlayer>();
    /// <summary>
    /// Enemy cars plus the current main car. RefreshCarRanck sorts it in place and sets
    /// mCurrentRankNumber, so after a refresh index 0 is the leader used as the result screen's
    /// first car.
    /// </summary>
    [HideInInspector]
    public List<GameCarPathNode> m_GameCarList = new List<GameCarPathNode>();
    /// <summary>
    /// Like m_GameCarList but with NPCs too; sorted by distance only and used for
    /// mCurrentLapRankNumber.
    /// </summary>
    [HideInInspector]
    public List<GameCarPathNode> m_AllGameCarList = new List<GameCarPathNode>();
    /// <summary>
    /// Current main car; it is changed only through SetMainPlayetCar.
    /// </summary>
    [HideInInspector]
    public GameCarPlayer m_GameCarPlayer;
    [HideInInspector]
    public int levelIndex;	//关卡索引
    [HideInInspector]
    public LevelRankInfo rankInfo = new LevelRankInfo();
    /// <summary>
    /// Countdown steps left while resuming; counts from 3 down to -1 in UpdatePreContinueTimer.
    /// </summary>
    private int mPreContinueTimer;
    private bool mIsPreContiner = false;
    /// <summary>
    /// Real time of the last countdown tick, compared with Time.realtimeSinceStartup because game
    /// time is frozen while paused.
    /// </summary>
    private float mPreContinueTime = 0;
    /// <summary>
    /// Set by the pre-end event and cleared once the result screen is built; together with ka it
    /// gates UpdateInstanceResult.
    /// </summary>
    protected bool mIsGameEnd = false;

    /// <summary>
    /// Only the first reply is kept; whether it is set is what GetIsReceiveResult reports.
    /// </summary>
    protected RepInstanceResult ka;						//结算结果
    /// <summary>
    /// True once a result request has been sent, which lets OnHandleReLogin send it again if no
    /// reply came.
    /// </summary>
    protected bool mCacheIsSendResultToServer = false;
    protected bool mIsSuccess = false;					//是否比赛胜利
    protected bool mIsStartCalInstanceTimer;			//结算计时
    /// <summary>
    /// Scaled seconds spent waiting for the server result; a hint dialog opens once it passes 20.
    /// </summary>
    protected float mCalInstanceTimer = 0.0f;
    protected bool mIsRefreshRank = false;				//是否刷新排名
    private float m_MarkTime = 0.0f;					//排名刷新计时
    private float mTargetScore;							//目标成绩
    private int mTargetScoreIndex;						//目标成绩索引（1.2.3.4.5）。。。[等级]
    /// <summary>
    /// Sent as buy_finish_count; stays 0 until SetCurrentFinishScoreIndex sees the target beaten.
    /// </summary>
    private int mCurrentScoreIndex;	//当前成绩索引
    /// <summary>
    /// Distinct spawn Pos values of all main cars and enemies, kept in ascending order by
    /// InsertPos.
    /// </summary>
    private List<int> mCacheStartPosList = new List<int>();
    private GameCarSortor m_GameCarSortor = new GameCarSortor();
    private GameCarSortorBaseOnlyDistance m_GameCarSortorBaseOnlyDistance = new GameCarSortorBaseOnlyDistance();
    /// <summary>
    /// Chooses which measure SetCurrentFinishScoreIndex compares; -1 means none is set, so no
    /// target can be met.
    /// </summary>
    private int mCurrentTimeScoreType = -1;
    /////////////////////////////
    protected bool IsOutGame;
    #endregion
    #region 游戏系统
    //游戏开始前，服务器验证速度的等待时间
    public static float WaitReportTime = 18;
	/// <summary>
	/// Registers every handler that OnDisable removes; the two lists must stay in step or a handler
	/// outlives the scene. Indexing UICamera.list[0] needs at least one UICamera to exist.
	/// </summary>
	protected override void OnEnable()
	{
        base.OnEnable();
		RegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_STOP, OnHandleGameStop);
		RegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_PRE_CONTINUE, OnHandleGamePreContinue);
        RegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_STOP_PRE_CONTINUE, OnHandleStopGamePreContinue);
        RegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_CONTINUE, OnHandleGameContinue);
        RegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_PRE_END, OnHandleSendGamePreEnd);
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_INSTANCE_RESULT, OnHandleReceiveInstanceResult);
        RegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_CAR_LAP_CHANGE, OnHandleCarLapChange);
        RegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_READY, OnHandleGameReady);
        RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_BEGIN, OnListenStartUI);
        RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_OVER, OnListenGameOver);
        RegistListen(GameEvent.WebEvent.EVENT_WEB_RELOGIN_FINISH, OnHandleReLogin);
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_SPEED_VERIFY_RESULT, OnHandleReportSpeedResult);
        UICamera.list[0].allowMultiTouch = true;
	}
	protected override void OnDisable()
	{
        // Multi-touch is reset only when a UICamera still exists, since during teardown the list
        // may be empty or its first entry destroyed.
        base.OnDisable();
		UnRegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_STOP, OnHandleGameStop);
        UnRegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_PRE_CONTINUE, OnHandleGamePreContinue);
        UnRegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_STOP_PRE_CONTINUE, OnHandleStopGamePreContinue);
        UnRegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_CONTINUE, OnHandleGameContinue);
        UnRegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_PRE_END, OnHandleSendGamePreEnd);
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_INSTANCE_RESULT, OnHandleReceiveInstanceResult);
        UnRegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_CAR_LAP_CHANGE, OnHandleCarLapChange);
        UnRegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_READY, OnHandleGameReady);
        UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_BEGIN, OnListenStartUI);
		UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_OVER, OnListenGameOver);
        UnRegistListen(GameEvent.WebEvent.EVENT_WEB_RELOGIN_FINISH, OnHandleReLogin);
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_SPEED_VERIFY_RESULT, OnHandleReportSpeedResult);
        if (UICamera.list.size > 0 && UICamera.list[0] != null)
        {
            UICamera.list[0].allowMultiTouch = false;
        }
	}
    //游戏准备好
    protected virtual object OnHandleGameReady(object pSender)
    {
        // The ready event is turned straight into a start event; the method is virtual, so
        // subclasses can change this.
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_START);
        return null;
    }
    //开始刷新排名
    protected virtual object OnListenStartUI(object pSender)
    {
        // Only a sender on the Player layer turns on periodic ranking, which also starts the speed
        // report countdown in ResreshReportSpeed; begin events from other layers are ignored. The
        // sender must be a GameObject or the cast throws.
        if(LayerMask.LayerToName(((GameObject)pSender).layer) =="Player")
            mIsRefreshRank=true;
        return null;
    }
    protected virtual object OnHandleGameStop(object pSender)
    {
        // Pausing through the time scale freezes all deltaTime-driven logic, including the result
        // timeout and the speed report countdown; the resume countdown uses real time for this
        // reason.
        Time.timeScale = 0;
        
        return null;
    }
    private object OnHandleStopGamePreContinue(object pSender)
    {
        // Cancels a running resume countdown without resuming, so the time scale stays at 0.
        mIsPreContiner = false;
        return null;
    }
    private object OnHandleGamePreContinue(object pSender)
    {
        // Starting at 3 and back-dating the tick by one second makes the first tick fire on the
        // next Update and the rest once per real second: hints 2, 1 and 0 are sent, and the fourth
        // tick continues the game.
        mPreContinueTimer = 3;
        mPreContinueTime = Time.realtimeSinceStartup - 1;
        mIsPreContiner = true;
        return null;
    }
    private void UpdatePreContinueTimer()
    {
        // Each call is one second of the countdown; Update calls it only after a full real second
        // has passed since mPreContinueTime.
        mPreContinueTimer--;
        mPreContinueTime = Time.realtimeSinceStartup;
        // Reaching -1 ends the countdown: from 3 the calls give 2, 1, 0 and -1, that is three
        // hints and then the continue event.
        if (mPreContinueTimer <= -1)
        {
            mIsPreContiner = false;
            SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_CONTINUE);
        }
        else
        {
            SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_HINT_STOP_LOSE_TIME, mPreContinueTimer);
        }
    }
    protected virtual object OnHandleGameContinue(object pSender)
    {
        LogManager.Log("Continue");
		// Restores normal time and stops any countdown that is still running.
		Time.timeScale = 1;
        mIsPreContiner = false;
		return null;
	}
    public override void InitSceneStart(object pSender)
    {
        // Unity runs the coroutine synchronously up to its first yield, so the spawn steps before
        // that yield happen before base.InitSceneStart; the coroutine itself calls InitSceneOver
        // at its end.
        StartCoroutine(OnHandleReceiveLevelData(pSender));
        base.InitSceneStart(pSender);
    }
    public override void InitSceneOver()
    {
        base.InitSceneOver();
    }
    /////////////////////////////////////////////////////////////////////////////////////////
    //设置主角车
    public void SetMainPlayetCar(GameCarPlayer Target)
    {
        // Only the chosen car stays active; every other main car is hidden but kept in
        // m_UserCarList for later switching.
        for (int i = 0; i < m_UserCarList.Count; i++)
        {
            if (Target == m_UserCarList[i])
            {
                m_UserCarList[i].gameObject.SetActive(true);
            }
            else
            {
                m_UserCarList[i].gameObject.SetActive(false);
            }
        }
        //清理第一个GameCarPlayer
        for (int i = 0; i < m_GameCarList.Count; i++)
        {
            // The exact-type check matches GameCarPlayer itself and not subclasses, and only the
            // first match is removed before the new car is appended, which keeps one main car in
            // each ranking list.
            if (m_GameCarList[i].GetType() == typeof(GameCarPlayer))
            {
                m_GameCarList.RemoveAt(i);
                break;
            }
        }
        for (int i = 0; i < m_AllGameCarList.Count; i++)
        {
            if (m_AllGameCarList[i].GetType() == typeof(GameCarPlayer))
            {
                m_AllGameCarList.RemoveAt(i);
                break;
            }
        }
        // The new main car is appended, so it sits last until the next ranking sort.
        m_GameCarList.Add(Target);
        m_AllGameCarList.Add(Target);
        m_GameCarPlayer = Target;
    }
    /// <summary>
    /// 初始化起点序号
    /// </summary>
    /// <param name="TargetSend"></param>
    private void InitStartNumber(DataLevelSendInfo TargetSend)
    {
        // Example: main cars at Pos 2 and enemies at 0, 2 and 5 give [0, 2, 5]; the repeated 2 is
        // skipped.
        mCacheStartPosList.Clear();
        for (int i = 0; i < TargetSend.mMainCharacterInfo.Count; i++)
        {
            if (mCacheStartPosList.Contains(TargetSend.mMainCharacterInfo[i].Pos))
            {
                continue;
            }
            InsertPos(TargetSend.mMainCharacterInfo[i].Pos);
        }
        for (int i = 0; i < TargetSend.mEnemyInfo.Count; i++)
        {
            if (mCacheStartPosList.Contains(TargetSend.mEnemyInfo[i].Pos))
            {
                continue;
            }
            InsertPos(TargetSend.mEnemyInfo[i].Pos);
        }
    }
    private void InsertPos(int Pos)
    {
        // Inserts into a list that is already ascending: the value goes before the first larger
        // entry, or at the end. Callers filter duplicates before calling.
        for (int i = 0; i < mCacheStartPosList.Count; i++)
        {
            if (Pos < mCacheStartPosList[i])
            {
                mCacheStartPosList.Insert(i, Pos);
                return;
            }
        }
        mCacheStartPosList.Add(Pos);
    }
    private int GetStartNumber(int Pos)
    {
        // Start numbers count from the back: with [0, 2, 5], Pos 5 gets 1, Pos 2 gets 2 and Pos 0
        // gets 3. Pos must be in the list, since IndexOf returning -1 would give Count + 1.
        return mCacheStartPosList.Count - mCacheStartPosList.IndexOf(Pos);
    }
    /// <summary>
    /// 初始化加载关卡加载信息
    /// </summary>
    /// <param name="pSender"></param>
    /// <returns></returns>
    protected virtual IEnumerator OnHandleReceiveLevelData(object pSender)
    {
        // pSender must be a DataLevelSendInfo.
        DataLevelSendInfo tmpInfo = (DataLevelSendInfo)pSender;
        rankInfo = tmpInfo.rankInfo;
        this.levelIndex = tmpInfo.levelIndex;
        // Start numbers need the full position list before any car is created.
        this.InitStartNumber(tmpInfo);
        // InitLevel has to run before any car is placed, since it fills the spawn lists.
        this.InitLevel();
        this.InitMainCamera();
        // Main car i is spawned at Pos + i, while its start number uses the unshifted Pos; three
        // main cars that all have Pos 4 land on spawns 4, 5 and 6 but all get the start number of
        // 4.
        for (int i = 0; i < tmpInfo.mMainCharacterInfo.Count; i++)
        {
            InitMainCharacter(tmpInfo.mMainCharacterInfo[i].Pos+i,
                this.GetStartNumber(tmpInfo.mMainCharacterInfo[i].Pos),
                tmpInfo.mMainCharacterInfo[i],
                tmpInfo.LimitLap,
                tmpInfo.LimitTime,
                tmpInfo.IsAutoDrive,
                tmpInfo.IsSupple,
                tmpInfo.FixRotateCarFactor,
                true,
                tmpInfo.mMainCharacterInfo[i].CharacterLevel);
        }
        // The first created main car becomes active; InitMainCharacter can return without adding a
        // car, and this index needs at least one.
        SetMainPlayetCar(this.m_UserCarList[0]);
        this.m_ID = tmpInfo.ID;
        this.m_Level = tmpInfo.level;
		this.m_maxDistance = (int)tmpInfo.maxDistance;
        GameSceneEnvironment tmpEnvironment = GameSceneManager.Singleton().mCurrentLevel.GetComponent<GameSceneEnvironment>();
        // Weather events are sent only when the level's environment component sets a positive
        // level.
        if (tmpEnvironment != null && tmpEnvironment.RainLevel > 0)
        {
            SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INTI_RAIN, tmpEnvironment.RainLevel);
        }
        if (tmpEnvironment != null && tmpEnvironment.SnowLevel > 0)
        {
            SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INTI_SNOW, tmpEnvironment.SnowLevel);
        }
        for (int i = 0; i < tmpInfo.mEnemyInfo.Count; i++)
        {
            // With AI disabled no enemy is created, so the ranking lists hold only the main car.
            if (tmpInfo.IsActiveAI == true)
            {
                InitEnemy(tmpInfo.mEnemyInfo.Count, tmpInfo.mEnemyInfo[i].Pos,
                    this.GetStartNumber(tmpInfo.mEnemyInfo[i].Pos),
                    tmpInfo.mEnemyInfo[i],
                    tmpInfo.LimitLap,
                    tmpInfo.LimitTime,
                    tmpInfo.IsCouldOverTake,
                    tmpInfo.mEnemyInfo[i].PropertyFixFactor,
                    tmpInfo.mEnemyInfo[i].CharacterLevel
                );
            }
        }
        // NPCs are only spawned when the car config has cars of main type 2.
        int tmpCount = DataConfigCar.Singleton().GetCarCountWithMainType(2);
        if (tmpCount > 0)
        {
            for (int i = 0; i < this.StartNPCPosList.Count; i++)
            {
                // At i = 0, 15, 30 and so on the coroutine waits 0.05 s, spreading NPC creation
                // over several frames.
                if (i % 15 == 0)
                {
                    yield return new WaitForSeconds(0.05f);
                }
                if (tmpInfo.IsActiveNPC == true)
                {
                    // The NPC car ID is picked at random from the main car's AI_Attribute array;
                    // the integer Random.Range excludes its upper bound, so the index stays inside
                    // the array.
                    InitNPC(i, (uint)DataConfigCar.Singleton().getCarConfigInfo(this.m_GameCarPlayer.mParameter.m_Info.TypeId).AI_Attribute[Random.Range(0, DataConfigCar.Singleton().getCarConfigInfo(this.m_GameCarPlayer.mParameter.m_Info.TypeId).AI_Attribute.Length)]);
                }
            }
        }
        // Spawn markers are destroyed after use; NPCs were parented to each marker's parent, so
        // they remain.
        for (int i = 0; i < this.StartNPCPosList.Count; i++)
        {
            Destroy(StartNPCPosList[i].gameObject);
        }
        this.StartNPCPosList.Clear();
        // A short wait before every car is released; some cars are unstopped more than once
        // because they appear in several lists.
        yield return new WaitForSeconds(0.05f);
        for (int i = 0; i < m_UserCarList.Count; i++)
        {
            m_UserCarList[i].SetIsStop(false);
        }
        for (int i = 0; i < m_GameCarList.Count; i++)
        {
            m_GameCarList[i].SetIsStop(false);
        }
        for (int i = 0; i < m_AllGameCarList.Count; i++)
        {
            m_AllGameCarList[i].SetIsStop(false);
        }
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_MAINCHARACTER, m_GameCarPlayer);
        if (tmpEnvironment != null && tmpEnvironment.IsNight)
            SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_DARK, null);
        else
            SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_DAY, null);
        this.InitSceneOver();
        // Resets the shared speed report countdown for this race.
        WaitReportTime = DataConfigGame.ReportGameCarSpeedStartTime;
    }
    protected virtual void InitLevel()
    {
        // StartPos_ indices must be consecutive from 0: a gap stops the search, and at most 20 are
        // read.
        for (int i = 0; i < 20; i++)
        {
            Transform TargetTransform = OtherTool.GetChildWithName("StartPos_" + i, this.transform);
            if (TargetTransform == null) break;
            this.StartAIPosList.Add(TargetTransform);
        }
        // The player spawn list gets exactly one entry; CarrerPlayerPos must be a valid index into
        // the spawns found.
        StartPlayerPosList.Add(StartAIPosList[DataConfigGame.CarrerPlayerPos]);
        //加载NPC出生点
        for (int i = 0; i < 88888; i++)
        {
            // Same consecutive-name rule as above; the loop bound only caps the search.
            Transform TargetTransform = OtherTool.GetChildWithName("NPCPos_" + i, this.transform);
            if (TargetTransform == null) break;
            this.StartNPCPosList.Add(TargetTransform);
        }
    }
    //通过服务器端出生点位置，得到对应坐标
    protected Transform GetPlayerPosWithIndex(int IndexID)
    {
        // Any index past the end falls back to the first player spawn; since InitLevel adds one
        // entry, every index above 0 resolves to it.
        if (IndexID >= StartPlayerPosList.Count)
        {
            return StartPlayerPosList[0];
        }
        return StartPlayerPosList[IndexID];
    }
    protected virtual void InitMainCharacter(int Pos, int Number, DataLevelCarSendInfo Info, uint LapLimit, float LapTime, bool IsAutoDrive, bool IsSupple, float FixRotateFactor, bool IsOverMove, int CharacterLevel)
    {
        // When the component or Info is missing, the method returns and no car is registered in
        // m_UserCarList.
        GameCarPlayer TargetCarPlayer = (Instantiate(ResourcesManager.Singleton().LoadGameCarObj("Car", true)) as GameObject).GetComponent<GameCarPlayer>();
        if (TargetCarPlayer == null || Info == null)
        {
            return;
        }
        // Network-driven main cars (ActiveNet non-zero) use the AI spawn at Pos; local ones use
        // the player spawn list.
        TargetCarPlayer.transform.parent = Info.ActiveNet != 0 ? StartAIPosList[Pos] : GetPlayerPosWithIndex(Pos);
        // Zeroing the local transform under the spawn copies its position and rotation;
        // reparenting to this object then keeps that world pose, since Unity's Transform.parent
        // setter preserves world position.
        TargetCarPlayer.transform.localPosition = Vector3.zero;
        TargetCarPlayer.transform.localEulerAngles = Vector3.zero;
        TargetCarPlayer.transform.localScale = Vector3.one;
        TargetCarPlayer.transform.parent = this.transform;
        TargetCarPlayer.name = "Car_" + Pos;
        // Network-driven cars get -1 as their start speed instead of CAR_START_MOVE_SPEED.
        TargetCarPlayer.InitCar(Info.CarID, Pos, Info.UserID, Number, Info.UnitInfo, Info.ModelID, LapLimit, LapTime, true, IsAutoDrive, 
                    (Info.ActiveNet != 0 ? -1 : GlobalConst.CAR_START_MOVE_SPEED), IsSupple, Info.ActiveNet, IsOverMove, CharacterLevel, true);
        TargetCarPlayer.SetControlLevel(Info.ControlLevel);
        TargetCarPlayer.SetDriverLevel(Info.DriveLevel);
        TargetCarPlayer.SetDriftLevel(Info.DriftLevel);
        TargetCarPlayer.SetNo2MaxSpeedLevel_2(Info.No2Level_2);
        TargetCarPlayer.SetNo2MaxSpeedLevel_3(Info.No2Level_3);
        TargetCarPlayer.mParameter.SetTeamSkillLevel(Info.FleetSkill);
        TargetCarPlayer.mRotateFixFactor = FixRotateFactor;
        // Only the user car list gets the car here; the ranking lists receive it later through
        // SetMainPlayetCar.
        this.m_UserCarList.Add(TargetCarPlayer);
        
    }
    protected virtual void InitEnemy(int EnemyCount, int Pos, int Number, DataLevelEnemySendInfo Info, uint LapLimit, float LapTime, bool IsCouldOverTake, float PropertyFixFactor, int CharacterLevel)
    {
        GameCarAI TargetCarAI = (Instantiate(ResourcesManager.Singleton().LoadGameCarObj("AI", true)) as GameObject).GetComponent<GameCarAI>();
        TargetCarAI.name = "AI_" + Pos;//只有这里用的是真实位置，其他都是位置+人数
        // Enemies always use the AI spawn at their Pos, with the same copy-pose-then-reparent
        // steps as main cars.
        TargetCarAI.transform.parent = StartAIPosList[Pos];
        TargetCarAI.transform.localPosition = Vector3.zero;
        TargetCarAI.transform.localEulerAngles = Vector3.zero;
        TargetCarAI.transform.localScale = Vector3.one;
        TargetCarAI.transform.parent = this.transform;
        TargetCarAI.gameObject.layer = LayerMask.NameToLayer("Enemy");
        // Enemies with UnitInfo or a network driver are set up from that data; otherwise the
        // branch below fills performance values from the level data.
        if (Info.UnitInfo != null || Info.ActiveNet != 0)
            TargetCarAI.InitCar(this.m_GameCarPlayer,
                Info.CarID, Pos, Info.UserID, Info.UserName, Number, Info.UnitInfo, LapLimit, LapTime,
                (Info.ActiveNet != 0 ? -1 : GlobalConst.CAR_START_MOVE_SPEED),
                IsCouldOverTake,
                Info.ActiveNet,
                Info.ModelID,
                PropertyFixFactor,
                CharacterLevel);
        else
        {
            TargetCarAI.InitCar(this.m_GameCarPlayer,
                Info.CarID, Pos, Info.UserID, Info.UserName, Number, null, LapLimit, LapTime,
                (Info.ActiveNet != 0 ? -1 : GlobalConst.CAR_START_MOVE_SPEED),
                IsCouldOverTake,
                Info.ActiveNet,
                Info.ModelID,
                PropertyFixFactor,
                CharacterLevel);
            // These fields are written after InitCar, and InitParameter is called last so it sees
            // the values taken from Info.
            TargetCarAI.mParameter.mAcceleration = Info.Acceleration;
            TargetCarAI.mParameter.mAccelerationFactor = Info.AccelerationDecay;
            TargetCarAI.mParameter.mNo2SpeedUp = Info.N2OAccelerationUp;
            TargetCarAI.mParameter.mNo2MaxSpeedUp = Info.N2OMaxSpeedUp;
            TargetCarAI.mParameter.mNo2MaxValue = Info.N2O;
            TargetCarAI.mParameter.InitParameter();
        }
        TargetCarAI.SetControlLevel(Info.ControlLevel);
        TargetCarAI.SetDriverLevel(Info.DriveLevel);
        TargetCarAI.SetDriftLevel(Info.DriftLevel);
        TargetCarAI.SetNo2MaxSpeedLevel_2(Info.No2Level_2);
        TargetCarAI.SetNo2MaxSpeedLevel_3(Info.No2Level_3);
        // AI_Mode 1 turns on random extra speed with the time and range from Info; other modes
        // leave it off.
        if (Info.AI_Mode == 1)
        {
            TargetCarAI.SetIsStartRandomExterSpeed(true, Info.PropertyFactorTime, Info.PropertyFactorMin, Info.PropertyFactorMax);
        }
        TargetCarAI.SetOverTakeInfo(Info.OverTakeTimeProbability, Info.OverTakeMin, Info.OverTakeMax, Info.MinNo2Time,
            Info.MaxNo2Time, Info.MinWaitTime, Info.MaxWaitTime, Info.OverTakeProbability, Info.OverTakeSpaceTime);
        // The event goes out before the enemy joins both ranking lists.
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_ENEMY, TargetCarAI);
        this.m_GameCarList.Add(TargetCarAI);
        this.m_AllGameCarList.Add(TargetCarAI);
    }
    protected virtual void InitNPC(int Pos, uint CarID)
    {
        // No NPCs are created without a center path manager that has at least one road path.
        if (GameSceneCenterPathManager.Singleton() == null || GameSceneCenterPathManager.Singleton().GetRoadPath().Count <= 0)
        {
            return;
        }
        GameStartNPCPos TargetNPCTranspoint = StartNPCPosList[Pos].GetComponent<GameStartNPCPos>();
        //检测路径标签是不是符合
        bool IsMeetMain = TargetNPCTranspoint.m_MainType.Length > 0 ? false : true;
        for (int i = 0; i < TargetNPCTranspoint.m_MainType.Length; i++)
        {
            if (m_MainType == (uint)TargetNPCTranspoint.m_MainType[i])
            {
                IsMeetMain = true;
                break;
            }
        }
        bool IsMeetSub = TargetNPCTranspoint.m_SubType.Length > 0 ? false : true;
        for (int i = 0; i < TargetNPCTranspoint.m_SubType.Length; i++)
        {
            if (m_SubType == (uint)TargetNPCTranspoint.m_SubType[i])
            {
                IsMeetSub = true;
                break;
            }
        }
        if (!IsMeetMain || !IsMeetSub)
        {
            return;
        }
        // One NPC is created per init position the marker returns, each placed at its world
        // InitPos with its own center path.
        List<StructNPCInitPos> TargetNPCInitPosList = TargetNPCTranspoint.GetInitStartPos();
        for (int i = 0; i < TargetNPCInitPosList.Count; i++)
        {
            GameCarNPC TargetCarNPC = (Instantiate(ResourcesManager.Singleton().LoadGameCarObj("NPC", true)) as GameObject).GetComponent<GameCarNPC>();
            this.StartNPCPosList[Pos].gameObject.layer = LayerMask.NameToLayer("Npc");
            OtherTool.FixTransformParent(this.StartNPCPosList[Pos], TargetCarNPC.transform);
            // Parenting to the marker's parent rather than the marker lets the NPC outlive the
            // marker, which is destroyed after loading.
            TargetCarNPC.transform.parent = StartNPCPosList[Pos].parent;
            TargetCarNPC.transform.position = TargetNPCInitPosList[i].InitPos;
            TargetCarNPC.InitCar(this.m_GameCarPlayer,
            TargetNPCInitPosList[i].CenterPath,
            TargetNPCTranspoint.IsRevertPath,
            this.m_GameCarPlayer.transform,
            GlobalConst.CAR_START_MOVE_SPEED,
            CarID,
            null,
            9999u,
            9999f,
            true);
            TargetCarNPC.SetControlLevel(8u);
            TargetCarNPC.SetControlLevel(8u);
            TargetCarNPC.SetControlLevel(8u);
            TargetCarNPC.name = "NPC_" + Pos;
            // NPCs enter only m_AllGameCarList: they count in the distance ranking but not in the
            // race rank or the result's AI list.
            this.m_AllGameCarList.Add(TargetCarNPC);
            SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_NPC, TargetCarNPC);
        }
    }
    #endregion
    #region 结算数据
    //换车
    private void SwitchMainPlayerCar()
    {
        // Nothing happens when the current car is last in m_UserCarList; with one main car that is
        // always so. With three cars, lap changes move from car 0 to 1, then to 2, and then it
        // stays on 2.
        if (m_UserCarList.IndexOf(this.m_GameCarPlayer) >= m_UserCarList.Count - 1)
        {
            return;
        }
        GameCarPlayer targetCarPlayer = m_UserCarList[m_UserCarList.IndexOf(this.m_GameCarPlayer) + 1];
        // CopyToTarget is called on the new car with the outgoing one, and the switch is announced
        // before SetMainPlayetCar hides the old car and swaps the ranking entries, so listeners
        // still see the old m_GameCarPlayer.
        targetCarPlayer.CopyToTarget(this.m_GameCarPlayer);
        targetCarPlayer.gameObject.SetActive(true);
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_SWITCH_MAINACHARACTER, targetCarPlayer);
        SetMainPlayetCar(targetCarPlayer);
        targetCarPlayer.SetNo2Level(3, 6);
    }

    /// <summary>
    /// 直接抛出结算结果
    /// </summary>
    private object OnHandleSendGamePreEnd(object pSender)
    {
        // Only sets the flag; UpdateInstanceResult waits for this and for the server reply, in
        // either order.
        mIsGameEnd = true;
        return null;
    }

    /// <summary>
    /// 接受结算结果
    /// </summary>
    protected object OnHandleReceiveInstanceResult(object pSender)
    {
        // Only the first reply is stored and later ones are ignored; ka is not cleared anywhere in
        // this class.
        if (this.ka == null)
        {
            this.ka = (RepInstanceResult)pSender;
        }
        return null;
    }

    /// <summary>
    /// 更新结算
    /// </summary>
    protected virtual void UpdateInstanceResult()
    {
        // Runs once per pre-end event: the flag is cleared right away, while ka stays set.
        if (!this.GetIsReceiveResult() || !mIsGameEnd)
        {
            return;
        }
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_END);
        mIsGameEnd = false;
        StructResult_Info TargetResult = new StructResult_Info();
        //结算基本信息
        TargetResult.m_ID = this.m_ID;
        TargetResult.m_MainType = this.m_MainType;
        TargetResult.m_SubType = this.m_SubType;
        TargetResult.m_LevelIndex = this.levelIndex;
        TargetResult.m_Level = this.m_Level;
        TargetResult.m_MaxDistance = this.m_maxDistance;
        TargetResult.m_StarDetail= ka.elems;
        TargetResult.m_CupCount = ka.cup_amount;
        TargetResult.m_GoldCount = ka.copper;
        //玩家信息
        TargetResult.m_PlayerInfo.Name = this.m_GameCarPlayer.mParameter.m_Info.Name;
        TargetResult.m_PlayerInfo.m_Number = this.m_GameCarPlayer.mCurrentRankNumber;
        // Times are stored in hundredths and truncated: 83.456 s becomes 8345.
        TargetResult.m_PlayerInfo.m_CostTime = (int)(this.m_GameCarPlayer.mCurrentMoveTime * 100);
        TargetResult.m_PlayerInfo.m_CollideTimes = this.m_GameCarPlayer.mCollideTimes;
        TargetResult.m_PlayerInfo.m_CurrentNo2Times = this.m_GameCarPlayer.mCurrentNo2Times;
        TargetResult.m_PlayerInfo.m_CurrentMaxSpeed = (int)this.m_GameCarPlayer.mCurrentMaxSpeed;
        TargetResult.rankInfo = rankInfo;
        // m_GameCarList includes the current main car, so it appears in this AI list alongside the
        // enemies, in current rank order.
        for (int i = 0; i < this.m_GameCarList.Count; i++)
        {
            StructResult_Car_AI TmpCarAI = new StructResult_Car_AI();
            TmpCarAI.Name = this.m_GameCarList[i].mParameter.m_Info.Name;
            TmpCarAI.m_Number = this.m_GameCarList[i].mCurrentRankNumber;
            TmpCarAI.m_CostTime = (int)(this.m_GameCarList[i].mCurrentMoveTime * 100);
            TargetResult.m_AIInfo.Add(TmpCarAI);
        }
        ResultCountInfo TarCountInfo = new ResultCountInfo();
        TarCountInfo.m_RaceType = this.m_MainType;
        TarCountInfo.m_ResultInfo = TargetResult;
        TarCountInfo.carPlayerInfo = this.m_GameCarPlayer;
        // Each race type fills a different slot on TarCountInfo; only career, couple agent, grand
        // prix, car master and master race also update stored user data. Types not listed open no
        // result screen.
        switch (this.m_MainType)
        {
            case (uint)gameRaceType.kRaceTypeCareer:
                {
                    // Career progress is updated with the star count from the server reply before
                    // the result screen opens.
                    DataUserManager.Singleton().GetUserInstance().UpdateCarrerInfo(this.m_ID, this.ka.star);
                    UIResultCareerInfo TmpCarrerInfo = new UIResultCareerInfo();
                    TmpCarrerInfo.m_CarPlayer = this.m_GameCarPlayer;
                    TmpCarrerInfo.resultInfo = TargetResult;
                    // m_FirstCar is the first entry of m_GameCarList, the leader after the final
                    // sort in OnListenGameOver; the as cast gives null if that car is not a
                    // GameCarProps.
                    TmpCarrerInfo.m_FirstCar = this.m_GameCarList[0] as GameCarProps;
                    TmpCarrerInfo.m_RepResult = this.ka;
                    TarCountInfo.m_CareerInfo = TmpCarrerInfo;
                    SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, new ShowUIInfo("UIResultCount", TarCountInfo));
                }
                break;
            case (uint)gameRaceType.kRaceTypeCoupleAgent:
                {
                    DataUserManager.Singleton().GetUserInstance().UpdateCarrerInfo(this.m_ID, this.ka.star);
                    UIResultCareerInfo TmpCarrerInfo = new UIResultCareerInfo();
                    TmpCarrerInfo.m_CarPlayer = this.m_GameCarPlayer;
                    TmpCarrerInfo.resultInfo = TargetResult;
                    TmpCarrerInfo.m_FirstCar = this.m_GameCarList[0] as GameCarProps;
                    TmpCarrerInfo.m_RepResult = this.ka;
                    TarCountInfo.m_CareerInfo = TmpCarrerInfo;
                    SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, new ShowUIInfo("UIResultCount", TarCountInfo));
                }
                break;
            case (uint)gameRaceType.kRaceTypeRelay:
                {
                    UIResultRelayInfo TmpRelayInfo = new UIResultRelayInfo();
                    TmpRelayInfo.m_CarPlayerList = this.m_UserCarList;
                    TmpRelayInfo.resultInfo = TargetResult;
                    TmpRelayInfo.carPlayerInfo = this.m_GameCarPlayer;
                    TmpRelayInfo.m_FirstCar = this.m_GameCarList[0] as GameCarProps;
                    TmpRelayInfo.m_RepResult = this.ka;
                    TarCountInfo.m_RelayInfo = TmpRelayInfo;
                    SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, new ShowUIInfo("UIResultCount", TarCountInfo));
                }
                break;
            case (uint)gameRaceType.kRaceTypeGrandPrix:
                {
                    // Grand prix stores only the level index; the ID, score and level arguments
                    // are passed as 0.
                    DataUserManager.Singleton().GetUserInstance().UpdateCompetitionEleInfo((CompetitionType)this.m_MainType, 0, 0, 0, (uint)levelIndex);
                    GoldenResult_info TmpGoldInfo = new GoldenResult_info();
                    TmpGoldInfo.carPlayerInfo = this.m_GameCarPlayer;
                    TmpGoldInfo.resultInfo = TargetResult;
                    TmpGoldInfo.m_FirstCar = this.m_GameCarList[0] as GameCarProps;
                    TmpGoldInfo.m_repResult = this.ka;
                    TarCountInfo.m_CarTeamInfo = TmpGoldInfo;
                    SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, new ShowUIInfo("UIResultCount", TarCountInfo));
                }
                break;
            case (uint)gameRaceType.kRaceTypeCarMaster:
                {
                    // Car master stores the race ID, the server's score, the level and the level
                    // index.
                    DataUserManager.Singleton().GetUserInstance().UpdateCompetitionEleInfo((CompetitionType)this.m_MainType, this.m_ID, this.ka.score, (uint)this.m_Level, (uint)TargetResult.m_LevelIndex);
                    GoldenResult_info TmpGoldInfo = new GoldenResult_info();
                    TmpGoldInfo.carPlayerInfo = this.m_GameCarPlayer;
                    TmpGoldInfo.resultInfo = TargetResult;
                    TmpGoldInfo.m_FirstCar = this.m_GameCarList[0] as GameCarProps;
                    TmpGoldInfo.m_repResult = this.ka;
                    TarCountInfo.m_GrandPrixInfo = TmpGoldInfo;
                    SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, new ShowUIInfo("UIResultCount", TarCountInfo));
                }
                break;
            case (uint)gameRaceType.kRaceTypeLeagueBattle:
                {
                    GoldenResult_info TmpGoldInfo = new GoldenResult_info();
                    TmpGoldInfo.carPlayerInfo = this.m_GameCarPlayer;
                    TmpGoldInfo.resultInfo = TargetResult;
                    TmpGoldInfo.m_FirstCar = this.m_GameCarList[0] as GameCarProps;
                    TmpGoldInfo.m_repResult = this.ka;
                    TarCountInfo.m_BigLeaguePInfo = TmpGoldInfo;
                    SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, new ShowUIInfo("UIResultCount", TarCountInfo));
                }
                break;
            case (uint)gameRaceType.kRaceTypeWorldLeague:
                {
                    GoldenResult_info TmpGoldInfo = new GoldenResult_info();
                    TmpGoldInfo.carPlayerInfo = this.m_GameCarPlayer;
                    TmpGoldInfo.resultInfo = TargetResult;
                    TmpGoldInfo.m_FirstCar = this.m_GameCarList[0] as GameCarProps;
                    TmpGoldInfo.m_repResult = this.ka;
                    // World league copies the user's classify_times into the result before the
                    // screen is shown.
                    TargetResult.m_WorldLeagueTimes = DataUserManager.Singleton().GetUserInfo().classify_times;
                    TarCountInfo.m_WorldLeaguePInfo = TmpGoldInfo;
                    SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, new ShowUIInfo("UIResultCount", TarCountInfo));
                }
                break;
            case (uint)gameRaceType.kRaceTypeDriftChallenge:
                {
                    GoldenResult_info TmpGoldInfo = new GoldenResult_info();
                    TmpGoldInfo.carPlayerInfo = this.m_GameCarPlayer;
                    TmpGoldInfo.resultInfo = TargetResult;
                    TmpGoldInfo.m_FirstCar = this.m_GameCarList[0] as GameCarProps;
                    TmpGoldInfo.m_repResult = this.ka; TarCountInfo.m_DriftChallengeInfo = TmpGoldInfo;
                    SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, new ShowUIInfo("UIResultCount", TarCountInfo));
                }
                break;
            case (uint)gameRaceType.kRaceTypeDistanceChallenge:
                {
                    GoldenResult_info TmpGoldInfo = new GoldenResult_info();
                    TmpGoldInfo.carPlayerInfo = this.m_GameCarPlayer;
                    TmpGoldInfo.resultInfo = TargetResult;
                    TmpGoldInfo.m_FirstCar = this.m_GameCarList[0] as GameCarProps;
                    TmpGoldInfo.m_repResult = this.ka;
                    TarCountInfo.m_DistanceChallengeInfo = TmpGoldInfo;
                    SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, new ShowUIInfo("UIResultCount", TarCountInfo));
                }
                break;
            case (uint)gameRaceType.kRaceTypeMasterRace:
                {
                    // Master race records the main car's type ID.
                    DataUserManager.Singleton().GetUserInstance().UpdateCompetitionEleInfo((CompetitionType)this.m_MainType, this.m_GameCarPlayer.mParameter.m_Info.TypeId, 0, 0, 0);
                    GoldenResult_info TmpGoldInfo = new GoldenResult_info();
                    TmpGoldInfo.carPlayerInfo = this.m_GameCarPlayer;
                    TmpGoldInfo.resultInfo = TargetResult;
                    TmpGoldInfo.m_FirstCar = this.m_GameCarList[0] as GameCarProps;
                    TmpGoldInfo.m_repResult = this.ka;
                    TarCountInfo.m_OwnerInfo = TmpGoldInfo;
                    SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, new ShowUIInfo("UIResultCount", TarCountInfo));
                }
                break;
            case (uint)gameRaceType.kRaceTypeMaddingMan:
                {
                    GoldenResult_info TmpGoldInfo = new GoldenResult_info();
                    TmpGoldInfo.carPlayerInfo = this.m_GameCarPlayer;
                    TmpGoldInfo.resultInfo = TargetResult;
                    TmpGoldInfo.m_FirstCar = this.m_GameCarList[0] as GameCarProps;
                    TmpGoldInfo.m_repResult = this.ka;
                    TarCountInfo.m_MadManInfo = TmpGoldInfo;
                    SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, new ShowUIInfo("UIResultCount", TarCountInfo));
                }
                break;
            case (uint)gameRaceType.kRaceTypeCarMasterCompetition:
                {
                    GoldenResult_info TmpGoldInfo = new GoldenResult_info();
                    TmpGoldInfo.carPlayerInfo = this.m_GameCarPlayer;
                    TmpGoldInfo.resultInfo = TargetResult;
                    TmpGoldInfo.m_FirstCar = this.m_GameCarList[0] as GameCarProps;
                    TmpGoldInfo.m_repResult = this.ka;
                    TarCountInfo.m_CarMasterChallengeInfo = TmpGoldInfo;
                    SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, new ShowUIInfo("UIResultCount", TarCountInfo));
                }
                break;
            case (uint)gameRaceType.kRaceTypeCarTeamCompetition:
                {
                    GoldenResult_info TmpGoldInfo = new GoldenResult_info();
                    TmpGoldInfo.carPlayerInfo = this.m_GameCarPlayer;
                    TmpGoldInfo.resultInfo = TargetResult;
                    TmpGoldInfo.m_FirstCar = this.m_GameCarList[0] as GameCarProps;
                    TmpGoldInfo.m_repResult = this.ka;
                    TarCountInfo.m_CarTeamChallengeInfo = TmpGoldInfo;
                    SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, new ShowUIInfo("UIResultCount", TarCountInfo));
                }
                break;
            case (uint)gameRaceType.kRaceTypeCarGold:
                {
                    GoldenResult_info TmpGoldInfo = new GoldenResult_info();
                    TmpGoldInfo.carPlayerInfo = this.m_GameCarPlayer;
                    TmpGoldInfo.resultInfo = TargetResult;
                    TmpGoldInfo.m_FirstCar = this.m_GameCarList[0] as GameCarProps;
                    TmpGoldInfo.m_repResult = this.ka;
                    TarCountInfo.m_GoldInfo = TmpGoldInfo;
                    SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, new ShowUIInfo("UIResultCount", TarCountInfo));
                }
                break;
            case (uint)gameRaceType.kRaceTypeBattleTech:
                {
                    GoldenResult_info TmpGoldInfo = new GoldenResult_info();
                    TmpGoldInfo.carPlayerInfo = this.m_GameCarPlayer;
                    TmpGoldInfo.resultInfo = TargetResult;
                    TmpGoldInfo.m_FirstCar = this.m_GameCarList[0] as GameCarProps;
                    TmpGoldInfo.m_repResult = this.ka;
                    TarCountInfo.m_MaterInfo = TmpGoldInfo;
                    SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, new ShowUIInfo("UIResultCount", TarCountInfo));
                }
                break;
            default:
                break;
        }
    }

    private object OnHandleCarLapChange(object arg)
    {
        // The distance ranking is refreshed first, so it is current before a relay switch moves
        // the main car.
        RefreshCarRanckBaseOnlyDistance();
        SwitchMainPlayerCar();
        return null;
    }

    public GameCarProperty GetCarWithRank(int Rank)
    {
        // Returns the first car in m_GameCarList with that race rank, or null; ranks are 1-based.
        for (int i = 0; i < this.m_GameCarList.Count; i++)
        {
            if (this.m_GameCarList[i].mCurrentRankNumber == Rank)
            {
                return this.m_GameCarList[i];
            }
        }
        return null;
    }
    public GameCarProperty GetCarWithAllRank(int Rank)
    {
        // Same lookup over all cars including NPCs, using the distance-only rank.
        for (int i = 0; i < this.m_AllGameCarList.Count; i++)
        {
            if (this.m_AllGameCarList[i].mCurrentLapRankNumber == Rank)
            {
                return this.m_AllGameCarList[i];
            }
        }
        return null;
    }

    protected virtual object OnHandleReLogin(object pSender)
    {
        // A request was sent but no reply came before the relogin: the game-over path runs again
        // with the cached outcome, which resends both the state report and the result request.
        if (this.ka == null && this.mCacheIsSendResultToServer)
        {
            this.OnListenGameOver(this.mIsSuccess);
        }
        return null;
    }
    protected void SendReportCarState()
    {
        // Config switch; when it is off, only the result request is sent at game over.
        if (!DataConfigGame.ReportGameCarState)
        {
            return;
        }
        ReqVerifyInstnaceResult TargetResult = new ReqVerifyInstnaceResult();
        // Scaling: times ×1000 (milliseconds), distances and nitro amounts ×100, speeds ×10, all
        // truncated by the uint cast; 83.456 s becomes 83456.
        TargetResult.cost_time = (uint)(m_GameCarPlayer.mCurrentMoveTime * 1000.0f);
        TargetResult.drift_distance = (uint)(m_GameCarPlayer.mCurrentDriftDistance * 100.0f);
        TargetResult.speed_up_1_times = (uint)m_GameCarPlayer.mCurrentNo2SpeedUpTimes_1;
        TargetResult.speed_up_2_times = (uint)m_GameCarPlayer.mCurrentNo2SpeedUpTimes_2;
        TargetResult.speed_up_3_times = (uint)m_GameCarPlayer.mCurrentNo2SpeedUpTimes_3;
        TargetResult.N2_1_times = (uint)m_GameCarPlayer.mCurrentNo2ShootTimes_1;
        TargetResult.N2_2_times = (uint)m_GameCarPlayer.mCurrentNo2ShootTimes_2;
        TargetResult.N2_3_times = (uint)m_GameCarPlayer.mCurrentNo2ShootTimes_3;
        TargetResult.initial_N2 = (uint)(m_GameCarPlayer.GetInitNo2Value() * 100.0f);
        TargetResult.initial_blood = (uint)(m_GameCarPlayer.mParameter.GetMaxHP() * 100.0f);
        TargetResult.girl_recover_N2 = (uint)((float)m_GameCarPlayer.CurrentGrilRecoverNo2 * 100.0f);
        TargetResult.pick_up_N2 = (uint)((float)m_GameCarPlayer.CurrentPropsRecoverNo2 * 100.0f);
        TargetResult.drift_N2 = (uint)((float)m_GameCarPlayer.CurrentDriftRecoverNo2 * 100.0f);
        TargetResult.N2_total_cost = (uint)((float)m_GameCarPlayer.CurrentUseNo2 * 100.0f);
        TargetResult.N2_Max_Time = (uint)(m_GameCarPlayer.mMaxNo2ShootTime * 1000.0f);
        TargetResult.overTake_N2 = (uint)((float)m_GameCarPlayer.CurrentOverTakeNo2 * 100.0f);
        TargetResult.addN2Speed = (uint)(m_GameCarPlayer.mParameter.GetNo2MaxSpeed(3) * 10.0f);
        TargetResult.averageSpeed = (uint)(m_GameCarPlayer.GetAverageSpeed() * 10.0f);
        TargetResult.averageAcceleration = (uint)(m_GameCarPlayer.GetAverageAcceleration() * 1000.0f);
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_VERIFY_INSTANCE_RESULT, TargetResult);
    }

    protected virtual object OnListenGameOver(object pSender)
    {
        // Stops periodic ranking and speed reports, then sorts once more so the ranks sent and
        // shown are final.
        mIsRefreshRank = false;
        RefreshCarRanck();
        RefreshCarRanckBaseOnlyDistance();
        this.mCacheIsSendResultToServer = true;
        // pSender must be a boxed bool giving the race outcome; it is kept so OnHandleReLogin can
        // resend.
        this.mIsSuccess = ((bool)pSender);
        this.SendReportCarState();
        // GetSendResultStruct also arms the 20-second result timeout.
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_CALC_INSTANCE_RESULT, this.GetSendResultStruct());
        return null;
    }
    protected ReqCalcInstanceResult GetSendResultStruct()
    {
        ReqCalcInstanceResult TargetResult = new ReqCalcInstanceResult();
        TargetResult.result.instance_type_idx = this.m_ID;
        // Rank from the last RefreshCarRanck, that is the car's position in m_GameCarList.
        TargetResult.result.ranking = (byte)m_GameCarPlayer.mCurrentRankNumber;
        TargetResult.result.drift_distance = (uint)(m_GameCarPlayer.mCurrentDriftDistance * 100f);
        // Milliseconds here, unlike the hundredths used on the result screen.
        TargetResult.result.cost_time = (uint)(m_GameCarPlayer.mCurrentMoveTime * 1000f);
        TargetResult.result.destory_car = (byte)m_GameCarPlayer.mCurrentDestroyCar;
        TargetResult.result.total_distance = (uint)(m_GameCarPlayer.mCurrentMoveDistance * 100f);
        TargetResult.result.perfect_drive = (uint)m_GameCarPlayer.mCurrentPrefectDrive;
        TargetResult.result.perfect_dirft = (uint)m_GameCarPlayer.mCurrentPerfectDriftTimes;
        TargetResult.result.trigger_third_N2 = (byte)m_GameCarPlayer.mCurrentNo2Times_3;
        TargetResult.result.crash_count = (ushort)m_GameCarPlayer.mCollideTimes;
        TargetResult.result.overtake_count = (ushort)m_GameCarPlayer.mOverTakeCount;
        TargetResult.result.base_speed = (ushort)(m_GameCarPlayer.mCurrentMaxSpeed * 10f);
        TargetResult.result.max_speed = (ushort)m_GameCarPlayer.mCurrentMaxSpeedWithNo2;
        TargetResult.result.level_one_N2_times = (ushort)m_GameCarPlayer.mCurrentNo2Times_1;
        TargetResult.result.level_two_N2_times = (ushort)m_GameCarPlayer.mCurrentNo2Times_2;
        TargetResult.result.master_drift_times = (byte)m_GameCarPlayer.mCurrentMasterDriftTimes;
        TargetResult.result.master_drift_distance = (uint)(m_GameCarPlayer.mCurrentMasterDriftDistance * 100);
        TargetResult.result.perfect_drive_distance = (uint)(m_GameCarPlayer.mCurrentPerfectDriveDistance * 100);
        TargetResult.result.drift_count = (ushort)m_GameCarPlayer.mCurrentDriftTimes;
        TargetResult.result.perfect_drift_distance = (uint)(m_GameCarPlayer.mCurrentPerfectDriftDistance * 100f);
        // Finish score index from SetCurrentFinishScoreIndex; 0 when no target was met.
        TargetResult.result.buy_finish_count = (byte)GetFinishScoreIndex();
        TargetResult.result.eject_info = m_GameCarPlayer.GetSuperSpeedUpUseCount();
        Dictionary<int, int> TargetItemDic = m_GameCarPlayer.GetPickItemList();
        List<PickUpAwardParam> TargetItemList = new List<PickUpAwardParam>();
        bool IsConsumeGold = false;
        // Picked items map to award entries: key 3 becomes type 5 with its amount plus
        // mCurrentGold, key 4 becomes type 4 with its amount, and any other key becomes type 1
        // with the key as value and the amount as expend. Only the first 10 entries in dictionary
        // enumeration order are kept; the rest are dropped.
        foreach (int tKey in TargetItemDic.Keys)
        {
            PickUpAwardParam TargetItem = new PickUpAwardParam();
            if (tKey == 3)
            {
                IsConsumeGold = true;
                TargetItem.award_type = 5;
                TargetItem.award_value = (uint)(TargetItemDic[tKey] + m_GameCarPlayer.mCurrentGold);
            }
            else if (tKey == 4)
            {
                TargetItem.award_type = 4;
                TargetItem.award_value = (uint)TargetItemDic[tKey];
            }
            else
            {
                TargetItem.award_type = 1;
                TargetItem.award_value = (uint)tKey;
                TargetItem.award_expend = (uint)TargetItemDic[tKey];
            }
            if (TargetItemList.Count < 10)
            {
                TargetItemList.Add(TargetItem);
            }
        }
        // When no key 3 entry took in the gold, a separate type 4 entry carries mCurrentGold. {3:
        // 20} with 5 gold gives one entry of 25; {7: 2} with 5 gold gives a type 1 entry and a
        // type 4 entry of 5.
        if (!IsConsumeGold && m_GameCarPlayer.mCurrentGold > 0)
        {
            PickUpAwardParam TargetItem = new PickUpAwardParam();
            TargetItem.award_type = 4;
            TargetItem.award_value = (uint)m_GameCarPlayer.mCurrentGold;
            if (TargetItemList.Count < 10)
            {
                TargetItemList.Add(TargetItem);
            }
        }
        TargetResult.result.item_count = (byte)TargetItemList.Count;
        TargetResult.result.item_list = TargetItemList.ToArray();
        UIGuideManager.Singleton().setGuideUserControlFlag(GlobalValueManager.GetIsEnableOtherControl());
        // Arms the timeout counted in Update; every call of this method does so.
        mIsStartCalInstanceTimer = true;
        return TargetResult;
    }
    protected void RefreshCarRanck()
    {
        //同步Rank
        if (m_GameCarList.Count > 0)
        {
            // Sorting reorders the list in place, so afterwards its index order is the race order;
            // ranks are 1-based.
            m_GameCarList.Sort(m_GameCarSortor);
            for (int i = 0; i < m_GameCarList.Count; i++)
            {
                GameCarProperty TurnGameCar = m_GameCarList[i];
                TurnGameCar.mCurrentRankNumber = i + 1;
            }
        }
    }
    protected void RefreshCarRanckBaseOnlyDistance()
    {
        //同步Rank
        if (m_AllGameCarList.Count > 0)
        {
            // Distance ranking over all cars, stored in mCurrentLapRankNumber; the order of
            // m_GameCarList is not affected.
            m_AllGameCarList.Sort(m_GameCarSortorBaseOnlyDistance);
            for (int i = 0; i < m_AllGameCarList.Count; i++)
            {
                GameCarProperty TurnGameCar = m_AllGameCarList[i];
                TurnGameCar.mCurrentLapRankNumber = i + 1;
            }
        }
    }
    protected virtual bool GetIsReceiveResult()
    {
        // A reply counts as received once ka is set; the method is virtual, so subclasses can
        // redefine this.
        return this.ka != null;
    }
    #endregion
    protected override void Update()
    {
        base.Update();
        // Order each frame: result screen check, speed report, resume countdown, result timeout,
        // then ranking refresh.
        this.UpdateInstanceResult();
        ResreshReportSpeed();
        // Real time is used because the countdown runs while the time scale is 0.
        if (mIsPreContiner && Time.realtimeSinceStartup - mPreContinueTime >= 1)
        {
            UpdatePreContinueTimer();
        }
        // Counted in scaled time, so the timeout pauses while the game is paused. After 20 s the
        // timer is disarmed and reset, and a hint with two buttons is shown; GOTOResult decides
        // what follows.
        if (mIsStartCalInstanceTimer && !GetIsReceiveResult())
        {
            mCalInstanceTimer += Time.deltaTime;
            if (mCalInstanceTimer > 20.0f)
            {
                mIsStartCalInstanceTimer = false;
                mCalInstanceTimer = 0;
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"),
     DataUserManager.Singleton().GetUserInfo().ID + Localization.Get("NET_ERROR_2"), new string[] { Localization.Get("MainGameHint_1"), Localization.Get("MainGameHint_0") }, null, GOTOResult, null, true, true));
            }
        }
        if (!mIsRefreshRank)
        {
            return;	
        }
        m_MarkTime += Time.deltaTime;
        // Ranks refresh a little over every 0.2 s; the timer is reset to zero rather than reduced,
        // so leftover time is dropped.
        if (m_MarkTime > 0.2f)
        {
            RefreshCarRanck();
            RefreshCarRanckBaseOnlyDistance();
            m_MarkTime = 0.0f; ;
        }
    }
    private void GOTOResult(int index, object vObj)
    {
        // If a reply arrived while the hint was open, both buttons do nothing.
        if (GetIsReceiveResult())
        {
            return;
        }
        // Button 0 re-arms the timeout, giving another 20 s from zero; any other button logs out.
        if (index == 0)
        {
            mIsStartCalInstanceTimer = true;
        }
        else
        {
            SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_TOTAL_LOGOUT);
        }
    }
    public void SetTimeScore(int TargetIndex, int TimeType, float TargetScore)
    {
        // SetTimeScore(3, 2, 500) followed by a drift distance of 520 passed to
        // SetCurrentFinishScoreIndex sets the index to 3.
        mTargetScoreIndex = TargetIndex;
        mTargetScore = TargetScore;
        mCurrentTimeScoreType = TimeType;
    }
    public void SetCurrentFinishScoreIndex(float TargetMoveDistance, float TargetDriftDistance, float TargetNo2Times)
    {
        // Type 0 compares move distance, 1 nitro times and 2 drift distance; the value must be
        // strictly greater than the target. Once set, the index is never lowered or cleared here.
        switch (mCurrentTimeScoreType)
        {
            case 0:
                if (TargetMoveDistance > mTargetScore)
                {
                    mCurrentScoreIndex = mTargetScoreIndex;
                }
                break;
            case 1:
                if (TargetNo2Times > mTargetScore)
                {
                    mCurrentScoreIndex = mTargetScoreIndex;
                }
                break;
            case 2:
                if (TargetDriftDistance > mTargetScore)
                {
                    mCurrentScoreIndex = mTargetScoreIndex;
                }
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// 排名的优先级较高，所以用条件判断，这里是返回成绩序号
    /// </summary>
    /// <returns></returns>
    public int GetFinishScoreIndex()
    {
        return mCurrentScoreIndex;
    }
    /// <summary>
    /// 刷新服务器验证速度
    /// </summary>
    public void ResreshReportSpeed()
    {
        // The countdown runs only while ranking refresh is on, from the Player car's begin event
        // until game over.
        if (!mIsRefreshRank)
        {
            return;
        }
        // WaitReportTime is static and shared by every instance; it is reset when level data
        // loads.
        WaitReportTime -= Time.deltaTime;
        if (WaitReportTime <= 0)
        {
            ReqSpeedVerify TmpVerify = new ReqSpeedVerify();
            TmpVerify.speed = m_GameCarPlayer.mCurrenMoveSpeed;
            SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_SPEED_VERIFY, TmpVerify);
            // Adding the interval instead of resetting keeps the schedule when a frame overshoots:
            // with a 0.5 s interval and the counter at -0.02, the next report comes 0.48 s later.
            // Each frame sends at most one report.
            WaitReportTime += DataConfigGame.ReportGameCarSpeedSpaceTime;
        }
    }
    /// <summary>
    /// 车辆配置异常，跳回主界面
    /// </summary>
    /// <param name="pSender"></param>
    /// <returns></returns>
    private object OnHandleReportSpeedResult(object pSender)
    {
        // Every speed verify reply that reaches this handler leaves the race: a fixed level
        // description and the main interface are loaded, then a tip showing the user's ID is
        // opened.
        IsOutGame = true;
        DataLevelSendInfo level_send = new DataLevelSendInfo();
        level_send.ID = 1000u;
        level_send.MainType = (uint)gameRaceType.kRaceTypeCarTeamCompetition;
        level_send.SubType = 0;
        level_send.MapPrefab = "Scene_0_1";
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL, level_send);
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIMainInterface");
        string TargetHint = string.Format(Localization.Get("GAME_ERROR_0"), DataUserManager.Singleton().GetUserInfo().ID);
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("RACE_CONTROL_12"), TargetHint,
            new string[] { Localization.Get("COMMON_KNOW") }, null, ClickExit, null, true, true));
        return null;
    }

    private void ClickExit(int index, object vObj)
    {

    }

}
