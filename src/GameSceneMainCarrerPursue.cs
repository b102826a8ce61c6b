/*
 * Runs a pursuit race. The player car comes from the "CarPursue" prefab with throttle off, enemies
 * are tanks placed at "Rob_" points, and NPC points come from "NPCPos_" children. While the scene
 * is enabled, the "Audio"-tagged UI listener is off and the main camera gets its own
 * AudioListener. Tank stats are derived from m_GameCarPlayer, so it must be set before InitEnemy
 * runs. Game over sends the same result report as a career race.
 */
using UnityEngine;

using static zenvodor.protocol.c2ss;
using zenvodor.app.scene;

public class GameSceneMainCarrerPursue : GameSceneMainGame
{
    #region 通用
    private AudioListener mUIListen;
    protected override void Awake()
    {
        base.Awake();
        // An object tagged "Audio" with an AudioListener must exist, since the lookup result is
        // used without a check.
        mUIListen = GameObject.FindGameObjectWithTag("Audio").GetComponent<AudioListener>();
    }
    protected override void InitMainCamera()
    {
        base.InitMainCamera();
        // Unity expects one active AudioListener, so the UI one is turned off before the camera
        // gets its own. OnDisable turns it back on.
        if (mUIListen != null)  mUIListen.enabled = false;
        mMainCamera.gameObject.AddComponent<AudioListener>();
    }


    protected override void OnEnable()
    {
        base.OnEnable();
        RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_CAR_DESTROY, OnListenCarDestroy);
    }
    protected override void OnDisable()
    {
        base.OnDisable();

        UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_CAR_DESTROY, OnListenCarDestroy);

        if (mUIListen != null) mUIListen.enabled = true;
    }
    /// <summary>
    /// pSender must be a boxed int. Only the value 5 counts: it adds one to mCurrentDestroyCarRob
    /// and ends the game with true.
    /// </summary>
    private object OnListenCarDestroy(object pSender)
    {
        if ((int)pSender == 5)
        {
            m_GameCarPlayer.mCurrentDestroyCarRob++;
            m_GameCarPlayer.SetGameOver(true);
        }
        return null;
    }
    #endregion
    #region 服务器构建主角
    protected override void InitLevel()
    {
        // Collects Rob_0, Rob_1 and so on in order, at most 20, stopping at the first missing
        // index.
        for (int i = 0; i < 20; i++)
        {
            Transform BossTmpPos = OtherTool.GetChildWithName("Rob_" + i, transform);
            if (BossTmpPos == null)
            {
                break;
            }
            else
            {
                StartAIPosList.Add(BossTmpPos);//行人车(抢劫车)
            }
        }
        // Rob_0 doubles as the player start, so at least that point must exist.
        StartPlayerPosList.Add(StartAIPosList[0]);//玩家主角车
        // Stops at the first missing NPCPos_ index.
        for (int i = 0; i < 88888; i++)//杂项
        {
            Transform BossTmpPos = OtherTool.GetChildWithName("NPCPos_" + i, transform);
            if (BossTmpPos == null)
            {
                break;
            }
            else
            {
                StartNPCPosList.Add(BossTmpPos);//NPC车(障碍物)
            }
        }
    }
    /// <summary>
    /// Builds the player from the "CarPursue" prefab. It returns early, adding nothing, when the
    /// prefab lacks GameCarPlayer or Info is null.
    /// </summary>
    protected override void InitMainCharacter(int Pos, int Number, DataLevelCarSendInfo Info, uint LapLimit, float LapTime, bool IsAutoDrive, bool IsSupple, float FixRotateFactor, bool IsOverMove, int CharacterLevel)
    {
        GameObject RootCar = Instantiate(ResourcesManager.Singleton().LoadGameCarObj("CarPursue", true)) as GameObject;
        GameCarPlayer Car = RootCar.GetComponent<GameCarPlayer>();
        if (Car == null || Info == null)
        {
            return;
        }

        // Zeroing the local values under the start point copies its pose, which reparenting to the
        // scene keeps. Local cars use the player start for Pos, while networked ones use
        // StartAIPosList[Pos].
        Car.transform.parent = Info.ActiveNet == JalvoLiaCarNetType.None ? GetPlayerPosWithIndex(Pos) : StartAIPosList[Pos];
        Car.transform.localPosition = Vector3.zero;
        Car.transform.localEulerAngles = Vector3.zero;
        Car.transform.localScale = Vector3.one;
        Car.transform.parent = transform;
        Car.name = "Car_" + Pos;
        // Networked cars start with speed -1 instead of CAR_START_MOVE_SPEED.
        Car.InitCar(Info.CarID, Pos, Info.UserID, Number, Info.UnitInfo, Info.ModelID, LapLimit, LapTime
        , true, IsAutoDrive, Info.ActiveNet == JalvoLiaCarNetType.None ? GlobalConst.CAR_START_MOVE_SPEED : -1f
        , IsSupple, Info.ActiveNet, IsOverMove, CharacterLevel, true);
        Car.SetControlLevel(Info.ControlLevel);
        Car.SetDriverLevel(Info.DriveLevel);
        Car.SetDriftLevel(Info.DriftLevel);
        Car.SetNo2MaxSpeedLevel_2(Info.No2Level_2);
        Car.SetNo2MaxSpeedLevel_3(Info.No2Level_3);
        Car.mParameter.SetTeamSkillLevel(Info.FleetSkill);
        Car.mRotateFixFactor = FixRotateFactor;


        m_UserCarList.Add(Car);
        m_UserCarList[m_UserCarList.Count - 1].SetIsEnableThrottle(false);
    }
    /// <summary>
    /// Spawns a tank with car ID 3001 at StartAIPosList[Pos] and no unit info. EnemyCount,
    /// IsCouldOverTake and PropertyFixFactor are not used.
    /// </summary>
    protected override void InitEnemy(int EnemyCount, int Pos, int Number, DataLevelEnemySendInfo Info, uint LapLimit, float LapTime, bool IsCouldOverTake, float PropertyFixFactor, int CharacterLevel)
    {
        GameObject RootCar = Instantiate(ResourcesManager.Singleton().LoadGameCarObj("Tank", true)) as GameObject;
        GameCarTank Car = RootCar.GetComponent<GameCarTank>();
        Car.transform.parent = StartAIPosList[Pos];
        Car.transform.localPosition = Vector3.zero;
        Car.transform.localEulerAngles = Vector3.zero;
        Car.transform.localScale = Vector3.one;
        Car.transform.parent = transform;
        Car.gameObject.layer = LayerMask.NameToLayer("Enemy");
        Car.InitCar(m_GameCarPlayer, 3001, Pos, Info.UserID, Info.UserName, Number, null, LapLimit, LapTime,
            Info.ActiveNet == JalvoLiaCarNetType.None ? GlobalConst.CAR_START_MOVE_SPEED : -1f,
            true, Info.ActiveNet, Info.ModelID, 1f, CharacterLevel);
        LogManager.Log("Car Origin Acceleration:" + Car.mParameter.mAcceleration);
        // Acceleration is five times the player's, e.g. 20 gives 100. The acceleration factor is
        // copied, and both No2 speed-ups are set 10% above the player's.
        Car.mParameter.mAcceleration = m_GameCarPlayer.mParameter.GetAcceleration() * 5;
        LogManager.Log("Car Target Acceleration:" + Car.mParameter.mAcceleration);
        Car.mParameter.mAccelerationFactor = m_GameCarPlayer.mParameter.mAccelerationFactor;
        Car.mParameter.mNo2SpeedUp = m_GameCarPlayer.mParameter.mNo2SpeedUp * 1.1f;
        Car.mParameter.mNo2MaxSpeedUp = m_GameCarPlayer.mParameter.mNo2MaxSpeedUp * 1.1f;
        Car.mParameter.mMaxHP = Info.Hp;
        Car.mParameter.mNo2MaxValue = Info.N2O;
        // Called after every override so that they are all in place when it runs.
        Car.mParameter.InitParameter();
        LogManager.Log(Car.mParameter.mMaxHP);

        Car.SetControlLevel(Info.ControlLevel);
        Car.SetDriverLevel(Info.DriveLevel);
        Car.SetDriftLevel(Info.DriftLevel);
        Car.SetNo2MaxSpeedLevel_2(Info.No2Level_2);
        Car.SetNo2MaxSpeedLevel_3(Info.No2Level_3);
        Car.SetOilAttackTime(Info.mBossAttackTimer);
        Car.SetActiveDestroy();

        // Announces the tank to listeners of EVENT_FIGHT_INIT_BOSS before it is named and added to
        // the car lists.
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_BOSS, Car);

        Car.name = "AI_" + Pos;
        m_GameCarList.Add(Car);
        m_AllGameCarList.Add(Car);
    }
    #endregion
    #region 游戏结束
    protected override object OnListenGameOver(object pSender)
    {
        mIsRefreshRank = false;

        if (GlobalConst.IsRelease)
        {
            RefreshCarRanck();
            RefreshCarRanckBaseOnlyDistance();
        }
        mCacheIsSendResultToServer = true;
        mIsSuccess = (bool)pSender;

        ReqCalcInstanceResult noe = GetSendResultStruct();
        noe.result.unionCarrer = new InstanceResult.UnionCarrer();
        noe.result.unionCarrer.left_hp = (ushort)(m_GameCarPlayer.mCurrentMinHP * 100);
        noe.result.unionCarrer.total_N2_times = (ushort)m_GameCarPlayer.mCurrentNo2Times;

        SendReportCarState();
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_CALC_INSTANCE_RESULT, noe);
        return null;
    }
    #endregion
}
