/*
 * Runs a tutorial race on top of GameSceneMainGame. It spawns the player from the "Car_GreenHand"
 * prefab and answers stop and continue requests by changing Unity's global time scale. On game
 * over it marks the guide race done and shows the "UIResultGreenHand" screen two seconds later.
 * EnterID goes to the guide manager when scene setup ends, and ExitID goes to it when the race
 * ends. The stop and continue handlers share mIsStop and mStopType, so what a continue does
 * depends on the last stop.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

public class GameSceneGreenHand : GameSceneMainGame
{
    #region 通用
    public bool mIsSendResult = false;

    public int EnterID;
    public int ExitID;

    private float mOriginFixedDeltaTime;
    private bool mIsStop = false;
    /// <summary>
    /// Last stop type, -1 until a typed stop arrives. Type 1 freezes time and any other value gives
    /// slow motion.
    /// </summary>
    private int mStopType = -1;

    protected override void Awake()
    {
        IsConnectNet = true;
    }
    protected override void OnEnable()
    {
        base.OnEnable();
        
    }
    protected override void OnDisable()
    {
        base.OnDisable();
       
    }
    protected override object OnListenStartUI(object pSender)
    {
        base.OnListenStartUI(pSender);
        return null;
    }
    #endregion
    #region 构建主角
    /// <summary>
    /// Builds the player car from the tutorial prefab in place of the base version and appends it
    /// to m_UserCarList. It returns early, adding nothing, if the prefab has no GameCarPlayer or
    /// Info is null.
    /// </summary>
    protected override void InitMainCharacter(int Pos, int Number, DataLevelCarSendInfo Info, uint LapLimit, float LapTime, bool IsAutoDrive, bool IsSupple, float FixRotateFactor, bool IsOverMove, int CharacterLevel)
    {
        GameObject RootCar = Instantiate(ResourcesManager.Singleton().LoadGameCarObj("Car_GreenHand", true)) as GameObject;
        GameCarPlayer Car = RootCar.GetComponent<GameCarPlayer>();
        if (Car == null || Info == null)
        {
            return;
        }

        // Parenting to a start point and zeroing the local values copies that point's pose, and
        // reparenting to the scene keeps it. Local cars (ActiveNet None) use the player start for
        // Pos, while networked ones use StartAIPosList[Pos].
        Car.transform.parent = Info.ActiveNet == JalvoLiaCarNetType.None ? GetPlayerPosWithIndex(Pos) : StartAIPosList[Pos];
        Car.transform.localPosition = Vector3.zero;
        Car.transform.localEulerAngles = Vector3.zero;
        Car.transform.localScale = Vector3.one;
        Car.transform.parent = transform;
        Car.name = "Car_" + Pos;
        Car.InitCar(Info.CarID, Pos, Info.UserID, Number, Info.UnitInfo, Info.ModelID, LapLimit, LapTime
        , true, IsAutoDrive, Info.ActiveNet == JalvoLiaCarNetType.None ? GlobalConst.CAR_START_MOVE_SPEED : -1f
        , IsSupple, Info.ActiveNet, IsOverMove, CharacterLevel, true);
        Car.SetControlLevel(Info.ControlLevel);
        Car.SetDriverLevel(Info.DriveLevel);
        Car.SetDriftLevel(Info.DriftLevel);
        Car.SetNo2MaxSpeedLevel_2(Info.No2Level_2);
        Car.SetNo2MaxSpeedLevel_3(Info.No2Level_3);
        Car.mRotateFixFactor = FixRotateFactor;

        m_UserCarList.Add(Car);
    }
    #endregion
    #region 暂停
    /// <summary>
    /// A non-null pSender must be a boxed int stop type. Type 1 sets timeScale to 0. Other types
    /// set 0.05 with fixedDeltaTime 0.001, so one real second advances 0.05 s of game time in 50
    /// physics steps. A repeated typed stop while mIsStop is set only updates mStopType. A null
    /// pSender freezes time without touching mIsStop.
    /// </summary>
    protected override object OnHandleGameStop(object pSender)
    {
        if (pSender != null)
        {
            mStopType = (int)pSender;
        }
        if (pSender != null)
        {
            if (!mIsStop)
            {
                mIsStop = true;
                if (mStopType == 1)
                {
                    Time.timeScale = 0;
                }
                else
                {
                    Time.timeScale = 0.05f;
                    mOriginFixedDeltaTime = Time.fixedDeltaTime;
                    Time.fixedDeltaTime = 0.001f;
                }
            }
        }
        else
        {
            Time.timeScale = 0;
        }
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_GREENHAND_STOP, null);
        return null;
    }
    /// <summary>
    /// While stopped, a non-null pSender restores timeScale 1 and fixedDeltaTime 0.02 and clears
    /// mIsStop. A null one puts slow motion back for non-1 types, undoing the freeze of a null
    /// stop, and changes nothing for type 1. When not stopped, only timeScale returns to 1.
    /// </summary>
    protected override object OnHandleGameContinue(object pSender)
    {
        if (mIsStop)
        {
            if (pSender != null)
            {
                mIsStop = false;
                Time.timeScale = 1f;
                Time.fixedDeltaTime = 0.02f;
            }
            else if (mStopType != 1)
            {
                Time.timeScale = 0.05f;
                mOriginFixedDeltaTime = Time.fixedDeltaTime;
                Time.fixedDeltaTime = 0.001f;
            }
        }
        else
        {
            Time.timeScale = 1f;
        }
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_GREENHAND_CONTINUE, null);
        return null;
    }
    #endregion
    #region 游戏结束
    protected override object OnListenGameOver(object pSender)
    {
        DataUserManager.Singleton().GetUserInfo().bin_client_settings.client_settings.guide_race_flag = 1;
        UIGuideManager.Singleton().setGuideInCareerFlag(ExitID, false);
        StartCoroutine(WaitShowGreenHandOver());
        return null;
    }

    IEnumerator WaitShowGreenHandOver()
    {
        // WaitForSeconds counts scaled time, so this takes longer in slow motion and does not end
        // while timeScale is 0.
        yield return new WaitForSeconds(2f);
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIResultGreenHand");
        SoundManager.Singleton().m_SoundBackground.Stop();
        DataUserManager.Singleton().GetUserInfo().bin_client_settings.client_settings.guide_race_flag = 1;
        UIGuideManager.Singleton().setGuideCostTime(m_GameCarPlayer.mCurrentMoveTime);
    }
    #endregion

    #region Unity函数
    protected override void Update()
    {
        base.Update();
    }
    #endregion

    public override void InitSceneOver()
    {
        UIGuideManager.Singleton().setGuideInCareerFlag(EnterID, false);
        base.InitSceneOver();
    }
}
