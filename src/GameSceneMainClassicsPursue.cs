/*
 * Pursuit variant of the classic race, in which the player chases a single boss tank. InitLevel
 * takes Rob_ points as start points, InitMainCharacter builds the player from the CarPursue
 * prefab, and InitEnemy builds a Tank whose speed stats are copied from the player car. The race
 * is won only when a car-destroy event carrying 5 arrives, which calls SetGameOver(true) on the
 * player. Sending the result and showing the result screen are inherited from
 * GameSceneMainClassics. A scene-wide UI AudioListener is switched off while the chase camera
 * holds its own listener, and switched back on when this component is disabled.
 */
using UnityEngine;
using System;
using zenvodor.protocol;
using zenvodor.app.scene;

//经典模式追击
public class GameSceneMainClassicsPursue : GameSceneMainClassics
{
    #region 属性

    /// <summary>
    /// Found in Awake, turned off in InitMainCamera and turned back on in OnDisable.
    /// </summary>
    private AudioListener mUIListen;
    #endregion

    #region life circle

    public GameSceneMainClassicsPursue()
        : base()
    {

    }

    protected override void Awake()
    {
        base.Awake();
        // Throws if no object has the Audio tag or it has no AudioListener, because GetComponent
        // runs without a null check.
        mUIListen = GameObject.FindGameObjectWithTag("Audio").GetComponent<AudioListener>();
    }

    protected override void InitMainCamera()
    {
        base.InitMainCamera();
        if (mUIListen != null)
        {
            // The UI listener is turned off while the camera holds its own listener; OnDisable
            // turns it back on.
            mUIListen.enabled = false;
        }
        // Unity plays sound relative to the active AudioListener, so with the UI listener off,
        // audio follows the main camera.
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

    #endregion

    #region 事件

    private object OnListenCarDestroy(object pSender)
    {
        // Only a destroy event carrying the value 5 counts as the boss being destroyed and wins
        // the race.
        if ((int)pSender == 5)
        {
            // The counter is raised before SetGameOver; the parent's OnListenGameOver copies
            // mCurrentDestroyCarRob into destory_sp as a byte.
            m_GameCarPlayer.mCurrentDestroyCarRob++;
            m_GameCarPlayer.SetGameOver(true);
        }
        return null;
    }
    #endregion

    #region override

    protected override void InitLevel()
    {
        //objects position
        for (int Index = 0; Index < 20; Index++)
        {
            Transform Node = OtherTool.GetChildWithName("Rob_" + Index, transform);
            if (Node == null)
            {
                break;
            }
            StartAIPosList.Add(Node);
        }
        // The player start is a Rob_ point picked by DataConfigGame.CarrerPlayerPos, so there must
        // be more Rob_ points than that index.
        StartPlayerPosList.Add(StartAIPosList[DataConfigGame.CarrerPlayerPos]);

        // NPC points must also be numbered without gaps, because the loop ends at the first
        // missing NPCPos_ child.
        for (int Index = 0; Index < 88888; Index++)
        {
            Transform Node = OtherTool.GetChildWithName("NPCPos_" + Index, transform);
            if (Node == null)
            {
                break;
            }
            StartNPCPosList.Add(Node);
        }
    }

    protected override void InitMainCharacter(int Pos, int Number, DataLevelCarSendInfo Info,
                                               uint LapLimit, float LapTime, 
                                               bool IsAutoDrive, bool IsSupple, 
                                               float FixRotateFactor, 
                                               bool IsOverMove, 
                                               int CharacterLevel)
    {
        // The base player setup is never called, so the player car gets only the setup written in
        // this method.
        GameCarPlayer PlayerCar = ((UnityEngine.Object.Instantiate(ResourcesManager.Singleton().LoadGameCarObj("CarPursue", true)) as GameObject).GetComponent<GameCarPlayer>());
        if (PlayerCar == null || Info == null)
        {
            return;
        }
        // Network cars start at an AI start point; local cars start at a player start point.
        PlayerCar.transform.parent = (int)Info.ActiveNet != 0 ? StartAIPosList[Pos] : GetPlayerPosWithIndex(Pos);
        PlayerCar.transform.localPosition = Vector3.zero;
		PlayerCar.transform.localEulerAngles = Vector3.zero;
		PlayerCar.transform.localScale = Vector3.one;
        // Moving the car back under the scene root keeps the world pose it took from the start
        // point.
        PlayerCar.transform.parent = transform;
        PlayerCar.name = "Car_" + Pos;
        PlayerCar.InitCar(Info.CarID, Pos, Info.UserID,
                          Number, Info.UnitInfo, Info.ModelID,
                          LapLimit, LapTime, true,
                          IsAutoDrive,
                          (int)Info.ActiveNet != 0 ? -1 : GlobalConst.CAR_START_MOVE_SPEED, IsSupple,
                          Info.ActiveNet, IsOverMove, CharacterLevel, true);
        PlayerCar.SetControlLevel(Info.ControlLevel);
        PlayerCar.SetDriverLevel(Info.DriveLevel);
        PlayerCar.SetDriftLevel(Info.DriftLevel);
        PlayerCar.SetNo2MaxSpeedLevel_2(Info.No2Level_2);
        PlayerCar.SetNo2MaxSpeedLevel_3(Info.No2Level_3);

        PlayerCar.mParameter.SetTeamSkillLevel(Info.FleetSkill);
        PlayerCar.mRotateFixFactor = FixRotateFactor;

        m_UserCarList.Add(PlayerCar);
        // PlayerCar was added on the line above, so this disables throttle on that car.
        m_UserCarList[m_UserCarList.Count - 1].SetIsEnableThrottle(false);
    }

    protected override void InitEnemy(int EnemyCount, int Pos, int Number, DataLevelEnemySendInfo Info, 
                                       uint LapLimit, float LapTime,
                                       bool IsCouldOverTake,
                                       float PropertyFixFactor,
                                       int CharacterLevel)
    {
        // Car ID 3001 is fixed for the boss, whatever Info.CarID holds.
        GameCarTank CarNode = ((UnityEngine.Object.Instantiate(ResourcesManager.Singleton().LoadGameCarObj("Tank", true)) as GameObject).GetComponent<GameCarTank>());
        // The boss is placed by Pos, not by Number as in the team scene.
        CarNode.transform.parent = StartAIPosList[Pos];
        CarNode.transform.localPosition = Vector3.zero;
		CarNode.transform.localEulerAngles = Vector3.zero;
		CarNode.transform.localScale = Vector3.one;
        CarNode.transform.parent = transform;
        CarNode.gameObject.layer = LayerMask.NameToLayer("Enemy");

        // m_GameCarPlayer is used here and below, so the player car must already be assigned
        // before any enemy is built.
        CarNode.InitCar(m_GameCarPlayer, 3001, Pos, Info.UserID,
                        Info.UserName, Number, null,
                        LapLimit, LapTime,
                        (int)Info.ActiveNet != 0 ? -1 : GlobalConst.CAR_START_MOVE_SPEED,
                        true,
                        Info.ActiveNet,
						Info.ModelID,
						1f,
						CharacterLevel);

        LogManager.Log("Car Origin Acceleration:" + CarNode.mParameter.mAcceleration);
        //Boss车使用和玩家一样的速度
        CarNode.mParameter.mAcceleration = m_GameCarPlayer.mParameter.GetAcceleration() + 10;
        LogManager.Log("Car Target Acceleration:" + CarNode.mParameter.mAcceleration);
        CarNode.mParameter.mAccelerationFactor = m_GameCarPlayer.mParameter.mAccelerationFactor;
        // Both N2O boosts are 10% above the player's, so a player mNo2SpeedUp of 20 gives the boss
        // 22.
        CarNode.mParameter.mNo2SpeedUp = m_GameCarPlayer.mParameter.mNo2SpeedUp * 1.1f;
        CarNode.mParameter.mNo2MaxSpeedUp = m_GameCarPlayer.mParameter.mNo2MaxSpeedUp * 1.1f;
		// Max HP and N2O capacity come from Info, not from the player.
		CarNode.mParameter.mMaxHP = Info.Hp;
		CarNode.mParameter.mNo2MaxValue = Info.N2O;
        // InitParameter runs after every copied value is set so the derived stats use them.
        CarNode.mParameter.InitParameter();
        LogManager.Log(CarNode.mParameter.mMaxHP);

        CarNode.SetControlLevel(Info.ControlLevel);
        CarNode.SetDriverLevel(Info.DriveLevel);
        CarNode.SetDriftLevel(Info.DriftLevel);
        CarNode.SetNo2MaxSpeedLevel_2(Info.No2Level_2);
        CarNode.SetNo2MaxSpeedLevel_3(Info.No2Level_3);
        CarNode.SetActiveDestroy();

        // Sends the boss init event in place of the enemy init event used by ordinary AI.
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_BOSS, CarNode);
        CarNode.name = "AI_" + Pos;
        m_GameCarList.Add(CarNode);
        m_AllGameCarList.Add(CarNode);
    }
    #endregion
}
