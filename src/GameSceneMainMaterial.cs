/*
 * Sets up the material pursuit scene with the same layout as the pursuit scene. Spawn points come
 * from Rob_ and NPCPos_ children, the player car from the CarPursueMaterial prefab, and a
 * TankMaterial boss whose speed stats scale from m_GameCarPlayer, which must be set before
 * InitEnemy runs. A car-destroy event of type 5 counts a kill and ends the game. Unlike the
 * pursuit scene, game over submits a result whether or not the race was won, and the player car
 * also receives the gold race factor.
 */
using UnityEngine;

public class GameSceneMainMaterial : GameSceneMainGame
{
    /// <summary>
    /// Listener on the object tagged Audio, switched off in InitMainCamera and back on in
    /// OnDisable, so the camera's added listener takes over while the scene runs.
    /// </summary>
    private AudioListener mUIListen;
    public GameSceneMainMaterial()
        : base()
    { }

    protected override void Awake()
    {
        base.Awake();

        //这里有一个问题，当过场景的时候，音效可能没有切换过来处理鼓胀不共享
        mUIListen = GameObject.FindGameObjectWithTag("Audio").GetComponent<AudioListener>();
    }

    protected override void InitMainCamera()
    {
        base.InitMainCamera();
        //这里有一个问题，当过场景的时候，音效可能没有切换过来处理挂载共享问题
        if (mUIListen != null)
        {
            mUIListen.enabled = false;
        }
        // Added after the tagged listener is switched off, so the two do not listen at the same
        // time.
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

        if (mUIListen != null)
        {
            mUIListen.enabled = true;
        }
    }

    private object OnListenCarDestroy(object pSender)
    {
        int lType = (int)pSender;

        // Other destroy types are ignored; type 5 bumps the kill count and calls
        // SetGameOver(true).
        if (lType == 5)
        {
            m_GameCarPlayer.mCurrentDestroyCarRob++;

            m_GameCarPlayer.SetGameOver(true);
        }

        return null;
    }

    protected override void InitLevel()
    {
        // Reads from Rob_0 upward and stops at the first gap, capped at 20; for example, Rob_0 to
        // Rob_2 yields three AI spawn points.
        for (int i = 0; i < 20; i++)
        {
            Transform lTransform = OtherTool.GetChildWithName("Rob_" + i, this.transform);

            if (lTransform == null)
            {
                break;
            }

            StartAIPosList.Add(lTransform);
        }
        // The player always starts at the first Rob_ point, so at least one must exist.
        StartPlayerPosList.Add(StartAIPosList[0]);


        // NPC points use the same gap-terminated scan; the large bound is only a cap, and a
        // missing name ends the scan.
        for (int i = 0; i < 88888; i++)
        {
            Transform lTransform = OtherTool.GetChildWithName("NPCPos_" + i, this.transform);

            if (lTransform == null)
            {
                break;
            }

            StartNPCPosList.Add(lTransform);
        }
    }

    protected override void InitMainCharacter(int Pos, int Number, DataLevelCarSendInfo Info, uint LapLimit, float LapTime, bool IsAutoDrive, bool IsSupple, float FixRotateFactor,

        bool IsOverMove, int CharacterLevel)
    {
        GameCarPlayer lPlayerCar = (GameObject.Instantiate(ResourcesManager.Singleton().LoadGameCarObj("CarPursueMaterial", true)) as GameObject).GetComponent<GameCarPlayer>();

        if (lPlayerCar == null || Info == null)
        {
            return;
        }

        // Networked entries (ActiveNet nonzero) spawn at the AI point with the same index; the
        // others spawn at the player spawn for that index.
        if (Info.ActiveNet != 0)
        {
            lPlayerCar.transform.parent = StartAIPosList[Pos];
        }
        else
        {
            lPlayerCar.transform.parent = GetPlayerPosWithIndex(Pos);
        }
        lPlayerCar.transform.localPosition = Vector3.zero;
        lPlayerCar.transform.localEulerAngles = Vector3.zero;
        lPlayerCar.transform.localScale = Vector3.one;
        // Setting transform.parent keeps world position and rotation, so the car keeps the spawn
        // pose it just took while it moves under the scene root.
        lPlayerCar.transform.parent = this.transform;
        lPlayerCar.name = ("Car_" + Pos);
        //两种车型相同的代码段，之后可以考虑封装相同的功能
        lPlayerCar.InitCar(Info.CarID, Pos, Info.UserID, Number, Info.UnitInfo, Info.ModelID, LapLimit, LapTime, true, IsAutoDrive, (Info.ActiveNet == 0) ? GlobalConst.CAR_START_MOVE_SPEED : -1f, IsSupple, Info.ActiveNet, IsOverMove, CharacterLevel, true);
        lPlayerCar.SetControlLevel(Info.ControlLevel);
        lPlayerCar.SetDriverLevel(Info.DriveLevel);
        lPlayerCar.SetDriftLevel(Info.DriftLevel);
        lPlayerCar.SetNo2MaxSpeedLevel_2(Info.No2Level_2);
        lPlayerCar.SetNo2MaxSpeedLevel_3(Info.No2Level_3);
        lPlayerCar.mParameter.SetTeamSkillLevel(Info.FleetSkill);
        lPlayerCar.mRotateFixFactor = FixRotateFactor;
        // Unlike the pursuit scene, this car also gets Info.GoldRaceFactor, applied before the car
        // is added to m_UserCarList.
        lPlayerCar.SetGoldRaceFactor(Info.GoldRaceFactor);
        m_UserCarList.Add(lPlayerCar);
        m_UserCarList[m_UserCarList.Count - 1].SetIsEnableThrottle(false);
    }

    protected override void InitEnemy(int EnemyCount, int Pos, int Number, DataLevelEnemySendInfo Info, uint LapLimit, float LapTime, bool IsCouldOverTake, float PropertyFixFactor, int CharacterLevel)
    {
        GameCarTank lEnemy = (GameObject.Instantiate(ResourcesManager.Singleton().LoadGameCarObj("TankMaterial", true)) as GameObject).GetComponent<GameCarTank>();

        lEnemy.transform.parent = StartAIPosList[Pos];
        lEnemy.transform.localPosition = Vector3.zero;
        lEnemy.transform.localEulerAngles = Vector3.zero;
        lEnemy.transform.localScale = Vector3.one;
        lEnemy.transform.parent = this.transform;
        lEnemy.gameObject.layer = LayerMask.NameToLayer("Enemy");

        lEnemy.InitCar(m_GameCarPlayer, (uint)3001, Pos, Info.UserID, Info.UserName, Number, null, LapLimit, LapTime, (Info.ActiveNet == 0) ? GlobalConst.CAR_START_MOVE_SPEED : -1f, true, Info.ActiveNet, Info.ModelID, 1f, CharacterLevel);
        LogManager.Log("Car Origin Acceleration:" + lEnemy.mParameter.mAcceleration);
        // Boss acceleration is five times the player's, so 20 becomes 100; the logs on either side
        // show the value before and after.
        lEnemy.mParameter.mAcceleration = m_GameCarPlayer.mParameter.GetAcceleration() * 5.0f;
        LogManager.Log("Car Target Acceleration:" + lEnemy.mParameter.mAcceleration);
        lEnemy.mParameter.mAccelerationFactor = m_GameCarPlayer.mParameter.mAccelerationFactor;
        // Nitro values are the player's plus 10%; for example, 40 becomes 44.
        lEnemy.mParameter.mNo2SpeedUp = m_GameCarPlayer.mParameter.mNo2SpeedUp * 1.1f;
        lEnemy.mParameter.mNo2MaxSpeedUp = m_GameCarPlayer.mParameter.mNo2MaxSpeedUp * 1.1f;
        lEnemy.mParameter.mMaxHP = Info.Hp;
        lEnemy.mParameter.mNo2MaxValue = Info.N2O;
        lEnemy.mParameter.InitParameter();
        LogManager.Log(lEnemy.mParameter.mMaxHP);
        lEnemy.SetControlLevel(Info.ControlLevel);
        lEnemy.SetDriverLevel(Info.DriveLevel);
        lEnemy.SetDriftLevel(Info.DriftLevel);
        lEnemy.SetNo2MaxSpeedLevel_2(Info.No2Level_2);
        lEnemy.SetNo2MaxSpeedLevel_3(Info.No2Level_3);
        // The oil attack timer is taken from Info.mBossAttackTimer, a setting the pursuit scene's
        // boss does not get.
        lEnemy.SetOilAttackTime(Info.mBossAttackTimer);
        lEnemy.SetActiveDestroy();
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_BOSS, lEnemy);

        lEnemy.name = ("AI_" + Pos);

        m_GameCarList.Add(lEnemy);
        m_AllGameCarList.Add(lEnemy);

    }

    protected override object OnListenGameOver(object pSender)
    {
        mIsRefreshRank = false;
        // Unlike the pursuit scene, the result is sent on every game over; mIsSuccess takes the
        // payload, which must be a boxed bool.
        mCacheIsSendResultToServer = true;
        mIsSuccess = (bool)pSender;
        zenvodor.protocol.c2ss.ReqCalcInstanceResult lResult = GetSendResultStruct();
        //计算结果的时候发送玩家的行驶数据
        SendReportCarState();

        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_CALC_INSTANCE_RESULT, lResult);
        return null;
    }
}
