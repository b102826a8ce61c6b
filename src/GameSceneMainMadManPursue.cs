/*
 * Pits the player car against a tank-type boss placed at the Rob_ spawn points. InitLevel collects
 * the spawn transforms, and InitMainCharacter and InitEnemy build the cars. The boss's speed stats
 * are derived from m_GameCarPlayer, which must already be set when InitEnemy runs. A car-destroy
 * event of type 5 counts a kill and ends the game, and OnListenGameOver reports gold and that
 * count only on success. The active AudioListener moves from the object tagged Audio onto the main
 * camera and is restored on disable.
 */
using UnityEngine;

public class GameSceneMainMadManPursue : GameSceneMainGame
{
    /// <summary>
    /// Listener on the object tagged Audio; it is switched off while the camera's added listener is
    /// in use and switched back on in OnDisable, since Unity expects one active AudioListener.
    /// </summary>
    private AudioListener mUIListen;
    public GameSceneMainMadManPursue()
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

        // Only destroy type 5 counts: it bumps mCurrentDestroyCarRob, which is later reported as
        // destory_sp, and ends the game at once.
        if (lType == 5)
        {
            m_GameCarPlayer.mCurrentDestroyCarRob++;

            m_GameCarPlayer.SetGameOver(true);
        }

        return null;
    }

    protected override void InitLevel()
    {
        // Collects Rob_0, Rob_1, ... in order and stops at the first missing name, so at most 20
        // spawn points are read; for example, children Rob_0 to Rob_3 give a list of 4.
        for (int i = 0; i < 20; i++)
        {
            Transform lTransform = OtherTool.GetChildWithName("Rob_" + i, this.transform);

            if (lTransform == null)
            {
                break;
            }

            StartAIPosList.Add(lTransform);
        }

        // The player's start point is taken from the AI list at DataConfigGame.CarrerPlayerPos,
        // which must be below the count just collected.
        StartPlayerPosList.Add(StartAIPosList[DataConfigGame.CarrerPlayerPos]);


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
        // The body always comes from the CarPursue prefab; Info's IDs and levels are applied to it
        // through InitCar and the setters below.
        GameCarPlayer lPlayerCar = (GameObject.Instantiate(ResourcesManager.Singleton().LoadGameCarObj("CarPursue", true)) as GameObject).GetComponent<GameCarPlayer>();

        if (lPlayerCar == null || Info == null)
        {
            return;
        }

        // Cars with a nonzero ActiveNet start at the AI spawn point with the same index; the
        // others use the player spawn for that index.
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
        // Assigning transform.parent keeps the world pose, so after its local pose is zeroed under
        // the spawn point the car stays there while it is reparented to the scene root.
        lPlayerCar.transform.parent = this.transform;
        // Named by spawn index, for example Car_2 for Pos 2; InitCar then gives cars with
        // ActiveNet 0 CAR_START_MOVE_SPEED and the others -1.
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
        m_UserCarList.Add(lPlayerCar);
        m_UserCarList[m_UserCarList.Count - 1].SetIsEnableThrottle(false);
    }

    protected override void InitEnemy(int EnemyCount, int Pos, int Number, DataLevelEnemySendInfo Info, uint LapLimit, float LapTime, bool IsCouldOverTake, float PropertyFixFactor, int CharacterLevel)
    {
        GameCarTank lEnemy = (GameObject.Instantiate(ResourcesManager.Singleton().LoadGameCarObj("Tank", true)) as GameObject).GetComponent<GameCarTank>();

        lEnemy.transform.parent = StartAIPosList[Pos];
        lEnemy.transform.localPosition = Vector3.zero;
        lEnemy.transform.localEulerAngles = Vector3.zero;
        lEnemy.transform.localScale = Vector3.one;
        lEnemy.transform.parent = this.transform;
        lEnemy.gameObject.layer = LayerMask.NameToLayer("Enemy");

        lEnemy.InitCar(m_GameCarPlayer, (uint)3001, Pos, Info.UserID, Info.UserName, Number, null, LapLimit, LapTime, (Info.ActiveNet == 0) ? GlobalConst.CAR_START_MOVE_SPEED : -1f, true, Info.ActiveNet, Info.ModelID, 1f, CharacterLevel);
        LogManager.Log("Car Origin Acceleration:" + lEnemy.mParameter.mAcceleration);
        // Boss acceleration is the player's plus 10, so a player value of 20 gives 30; the log
        // lines on either side record the value before and after the overwrite.
        lEnemy.mParameter.mAcceleration = m_GameCarPlayer.mParameter.GetAcceleration() + 10f;
        LogManager.Log("Car Target Acceleration:" + lEnemy.mParameter.mAcceleration);
        lEnemy.mParameter.mAccelerationFactor = m_GameCarPlayer.mParameter.mAccelerationFactor;
        // Nitro boost and its top-speed gain are 10% above the player's; for example, 50 becomes
        // 55.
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
        lEnemy.SetActiveDestroy();
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_BOSS, lEnemy);

        lEnemy.name = ("AI_" + Pos);

        m_GameCarList.Add(lEnemy);
        m_AllGameCarList.Add(lEnemy);

    }

    protected override object OnListenGameOver(object pSender)
    {
        mIsRefreshRank = false;
        // A false payload does nothing beyond stopping rank refresh, so no result is sent for a
        // failed pursuit.
        if ((bool)pSender == true)
        {
            mCacheIsSendResultToServer = true;
            mIsSuccess = (bool)pSender;
            zenvodor.protocol.c2ss.ReqCalcInstanceResult lResult = GetSendResultStruct();
            lResult.result.unionClassiacal = new zenvodor.app.scene.InstanceResult.UnionClassiacal();
            lResult.result.unionClassiacal.pickup_copper = (uint)m_GameCarPlayer.mCurrentGold;
            // The destroy count is narrowed to a byte, so values above 255 wrap around; one kill
            // is sent as 1.
            lResult.result.unionClassiacal.destory_sp = (byte)m_GameCarPlayer.mCurrentDestroyCarRob;
            //计算结果的时候发送玩家的行驶数据

            SendReportCarState();
            SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_CALC_INSTANCE_RESULT, lResult);
        }
        return null;
    }
}
