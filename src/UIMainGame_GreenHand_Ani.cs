/*
 * Runs a scripted driving tutorial once the level reports that it has finished initialising. Each
 * step schedules the next one through a single pending slot in RegistNextStep. Update counts that
 * slot down in real time, turns the 3D car's wheels to follow the right finger, and counts down
 * the auto-advance button. Steps are grouped by CurrentIndex. Each group's Start sets a guide
 * flag, hint text and voice clip, then loops finger animations and enables the button. MoveNext,
 * from the button or the 5 s countdown, runs the group's Over step; from the shown calls, group 0
 * leads to 3, 3 to 4, and 4 ends the tutorial through OverHint.
 */
using UnityEngine;

/// <summary>
/// UI主赛道赛车手规则
/// </summary>

public class UIMainGame_GreenHand_Ani : UIBase
{

    public UILabel mHintLabel;
    public UILabel mButtonLabel;
    public UIMainGame_GreenHand_Ani_Finger mLeftFinger;
    public UIMainGame_GreenHand_Ani_Finger mRightFinger;
    public UIButton mNextButton;

    public GameObject m3DPrefab;
    public AudioClip[] mGreenHandAudio;

    AudioSource mAudioSource;

    #region -------------------------非状态机-------------------------

    delegate void HintFunction();

    /// <summary>
    /// mNextTimer, mIsUpdateNext and mNextFunction form one pending step, so only the latest
    /// scheduled step can run.
    /// </summary>
    float mNextTimer = -1;
    bool mIsUpdateNext = false;
    HintFunction mNextFunction = null;

    GameSceneGreenHandAni m_3D;

    int CurrentIndex = -1;

    #endregion -------------------------非状态机-------------------------

    #region -------------------------定时下一步-------------------------

    /// <summary>
    /// While mIsRefreshTimer is true the auto-advance countdown is running and further button
    /// enables do not restart it.
    /// </summary>
    bool mIsRefreshTimer;
    float mMoveNextTimer;
	void SetButtonIsEnable( bool IsEnable )
	{
        mNextButton.gameObject.SetActive(IsEnable);

        // The looping steps enable the button every cycle; this check keeps the 5 s countdown from
        // being reset on each pass.
        if (IsEnable && !mIsRefreshTimer)
        {
            mIsRefreshTimer = true;
            mMoveNextTimer = 5;
        }
	}

    void UpdateAutoNext()
    {
        if (!mIsRefreshTimer)
            return;

        mMoveNextTimer -= Time.deltaTime;

        // The label shows whole seconds truncated toward zero, so 4.7 s remaining displays as 4.
        SetButtonIndex((int)mMoveNextTimer);

        if (mMoveNextTimer <= 0)
        {
            mIsRefreshTimer = false;
            MoveNext();
		}
    }
    #endregion -------------------------定时下一步-------------------------

    #region -------------------------逻辑函数-------------------------

    void OnEnable()
    {
		RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL_FINISH, OnListenInitLevel);
    }

    void OnDisable()
    {
		UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL_FINISH, OnListenInitLevel);
    }

    void SetButtonIndex(int Index)
    {
        string QuanQuan = string.Empty;
        // Cycles one to three dots every 16 frames: frames 0–15 show ".", 16–31 show "..", 32–47
        // show "...", and then it repeats.
        switch ((Time.frameCount / 16) % 3)
        {
            case 0:
                QuanQuan = ".";
                break;
            case 1:
                QuanQuan = "..";
                break;
            case 2:
                QuanQuan = "...";
                break;
            default:
                break;
        }

        // Group 4 is the last one reached, so its button reads as entering the game, and the label
        // is shifted further left for that longer text.
        mButtonLabel.text = "(" + Index.ToString() + ")" + (CurrentIndex == 4 ? "进入游戏" : ("继续" + QuanQuan));

        if (CurrentIndex == 4)
			mButtonLabel.transform.localPosition = new Vector3( -230, 0, 0);
		else
            mButtonLabel.transform.localPosition = new Vector3( -170, 0, 0);
    }

    #endregion -------------------------逻辑函数-------------------------

    #region -------------------------事件回调函数-------------------------

    object OnListenInitLevel(object pSender)
    {
        // m_3D is null if the current level is not a GameSceneGreenHandAni. The wheel update
        // checks for that, but the drift and nitro steps do not.
        RegistNextStep(StartHint, 1f);

        m_3D = GameSceneManager.Singleton().mCurrentLevel as GameSceneGreenHandAni;

        UIGuideManager.Singleton().setGuideInCareerFlag( 1 , false);
        return null;
    }

    #endregion -------------------------事件回调函数-------------------------

    #region -------------------------说话-------------------------

    void StartHint()
    {
        RegistNextStep(SetHint_0_Start, 0.2f);

        //进入游戏关的时候,先让按钮不能用,直到这个提示音播放完
        SetButtonIsEnable(false);
    }

    void OverHint()
    {
        //设置赛车手,完成当前赛车手
        DataUserManager.Singleton().GetUserInfo().bin_client_settings.client_settings.guide_race_flag =  1;

        // Marks the race guide as done in the user settings and the guide flags, then stops the
        // game and swaps this UI for the completion UI.
        SetGreenHandFlag(9);

        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_STOP, null);
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI , "UIMainGame_GreenHand_Ani");
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI , "UIMainGame_GreenHand_Over");
    }

    #endregion 

    // Use this for initialization
    void Start ()
    {
        SetButtonIsEnable(false);
        mAudioSource = audio;
	}
    void PlayAudioWithIndex(int Index)
    {
        // Index must be within mGreenHandAudio, or indexing throws.
        mAudioSource.clip = mGreenHandAudio[Index];
        mAudioSource.Play();
    }
    #region -------------------------右拇指0-------------------------

    void SetHint_0_Start()
    {
        SetGreenHandFlag(3);

        mHintLabel.text = "按住滑杆键左右滑动进行转弯。";

        mRightFinger.SetFingerPos(0);

        // Group 0 loops 00 → 01 → 02 → 03 → 00, pressing, sliding and releasing the right finger
        // until MoveNext is called.
        RegistNextStep(SetHint_00, 0.2f);

        PlayAudioWithIndex(0);

        CurrentIndex = 0;
    }

    void SetHint_00()
    {
        mRightFinger.SetFingerClick();
        RegistNextStep(SetHint_01, 0.5f);
    }
    void SetHint_01()
    {
        mRightFinger.mRightFingerMove.ResetToBeginning();
        mRightFinger.mRightFingerMove.PlayForward();

        RegistNextStep(SetHint_02, 2f);
    }
    void SetHint_02()
    {
        mRightFinger.SetFingerOut();
        RegistNextStep(SetHint_03, 0.8f);
    }
    /// <summary>
    /// Enabling the button here, after the first full loop, is what lets the player or the
    /// countdown leave group 0.
    /// </summary>
    void SetHint_03()
    {
        RegistNextStep(SetHint_00, 0.4f);

        SetButtonIsEnable(true);
    }

    void SetHint_0_Over()
    {
        mRightFinger.SetFingerToInit();
        mRightFinger.mRightFingerMove.ResetToBeginning();
        mRightFinger.mRightFingerMove.enabled = false;

        // Group 0 continues directly to group 3.
        RegistNextStep(SetHint_3_Start, 0.2f);

        SetButtonIsEnable(false);
    }

    #endregion -------------------------右拇指-------------------------

    #region -------------------------右拇指1-------------------------

    void SetHint_1_Start()
    {
        SetGreenHandFlag(4);

        mHintLabel.text = "滑动越大则赛车的转向越大，滑动越小则转向越小。";


        RegistNextStep(SetHint_10, 1f);

        PlayAudioWithIndex(1);

        CurrentIndex = 1;
    }
    void SetHint_10()
    {
        mRightFinger.SetFingerClick();
        RegistNextStep(SetHint_11, 0.4f);
    }
    void SetHint_11()
    {
        mRightFinger.mRightFingerDriftStartMove.PlayForward();
        RegistNextStep(SetHint_12, 0.8f);
    }
    void SetHint_12()
    {
        RegistNextStep(SetHint_13, 0.8f);
    }
    void SetHint_13()
    {
        RegistNextStep(SetHint_14, 0.8f);
    }
    void SetHint_14()
    {
        // Group 1 loops back to 12, not 10, so the finger press and drift tween are played only
        // once.
        RegistNextStep(SetHint_12, 0.4f);

        SetButtonIsEnable(true);
    }

    void SetHint_1_Over()
    {
        RegistNextStep(SetHint_2_Start, 0.2f);

        SetButtonIsEnable(false);
    }

    #endregion

    #region -------------------------右拇指2-------------------------

	void SetHint_2_Start()
	{
        SetGreenHandFlag(5);

		mHintLabel.text = "释放方向键后，赛车方向会自动回正。";

        PlayAudioWithIndex(2);
        CurrentIndex = 2;
        SetButtonIsEnable(true);

        // Reverses the drift tween and releases the finger. This step schedules nothing, so only
        // the button moves on from here.
        mRightFinger.mRightFingerDriftStartMove.PlayReverse();
        mRightFinger.SetFingerOut();
	}

    void SetHint_20()
    {
        mRightFinger.SetFingerClick();
        RegistNextStep(SetHint_21, 0.4f);
    }
    void SetHint_21()
    {
        mRightFinger.mRightFingerDriftStartMove_B.PlayForward();
        RegistNextStep(SetHint_22, 0.8f);
    }
    void SetHint_22()
    {
        mLeftFinger.SetFingerClick();
        RegistNextStep(SetHint_23_0, 0.2f);
    }
    void SetHint_23_0()
    {
        // Drift is switched on for 1.25 s per cycle (0.05 s here plus 1.2 s in SetHint_23) and
        // switched off in SetHint_24.
        m_3D.SetDrift(true);
        RegistNextStep(SetHint_23, 0.05f);
    }
    void SetHint_23()
    {
        mLeftFinger.SetFingerOut();
        RegistNextStep(SetHint_24, 1.2f);
    }
    void SetHint_24()
    {
        m_3D.SetDrift(false);
        SetButtonIsEnable(true);
        RegistNextStep(SetHint_22, 0.4f);
    }
    void SetHint_25()
    {
        RegistNextStep(SetHint_20, 0.4f);

        SetButtonIsEnable(true);
    }
    void SetHint_2_Over()
    {
        m_3D.SetDrift(false);

        // Snaps the drift tween back to its start position before disabling it, so the next group
        // begins from a clean pose.
        mRightFinger.mRightFingerDriftStartMove.transform.localPosition = mRightFinger.mRightFingerDriftStartMove.from;
        mRightFinger.mRightFingerDriftStartMove.enabled = false;
        mRightFinger.SetFingerToInit();
        mLeftFinger.SetFingerToInit();

        RegistNextStep(SetHint_3_Start, 0.2f);

        SetButtonIsEnable(false);
    }

    #endregion -------------------------右拇指-------------------------

    #region -------------------------右拇指3-------------------------

    void SetHint_3_Start()
    {
        SetGreenHandFlag(6);

        mHintLabel.text = "转弯时按一下刹车键进行漂移";

        PlayAudioWithIndex(3);
        mLeftFinger.SetFingerPos(0);
        RegistNextStep(SetHint_30, 0.4f);

        mRightFinger.mRightFingerDriftStartMove_B.ResetToBeginning();

        CurrentIndex = 3;
	}

    void SetHint_30()
    {
        mRightFinger.SetFingerClick();
        RegistNextStep(SetHint_31, 0.4f);
    }
    void SetHint_31()
    {
        mRightFinger.mRightFingerDriftStartMove_B.PlayForward();
        RegistNextStep(SetHint_32, 0.8f);
    }
    void SetHint_32()
    {
        mLeftFinger.SetFingerClick();

        // Group 3 loops 32 → 33 → 34 → 32: drift is on for 0.5 s while the left finger presses,
        // then off for 0.4 s.
        RegistNextStep(SetHint_33, 0.5f);

        m_3D.SetDrift(true);
    }
    void SetHint_33()
    {
        mLeftFinger.SetFingerOut();
        RegistNextStep(SetHint_34, 0.4f);

        m_3D.SetDrift(false);
    }
    void SetHint_34()
    {
        SetButtonIsEnable(true);
        RegistNextStep(SetHint_32, 0.4f);
    }

    void SetHint_3_Over()
    {
        mLeftFinger.SetFingerToInit();
        mRightFinger.mRightFingerDriftStartMove_B.ResetToBeginning();
        mRightFinger.SetFingerToInit();
        // Drift is switched off again in case MoveNext arrived between SetHint_32 and SetHint_33.
        m_3D.SetDrift(false);

        RegistNextStep(SetHint_4_Start, 0.2f);

        SetButtonIsEnable(false);
    }


    #endregion -------------------------右拇指-------------------------

    #region -------------------------右拇指4-------------------------

	void SetHint_4_Start()
	{
        SetGreenHandFlag(7);

        mLeftFinger.SetFingerPos(1);

        mHintLabel.text = "点击喷火喷射氮气即可加速";

        RegistNextStep(SetHint_40, 0.2f);

        PlayAudioWithIndex(4);

        CurrentIndex = 4;
	}
    void SetHint_40()
    {
        mLeftFinger.SetFingerClick();
        RegistNextStep(SetHint_41_0, 0.2f);
    }
    void SetHint_41_0()
    {
        // Loop 40 → 41_0 → 41 → 42 → 40 fires nitro on the car 0.2 s after each left-finger press.
        m_3D.SetNo2();

        RegistNextStep(SetHint_41, 0.3f);
    }
    void SetHint_41()
    {
        mLeftFinger.SetFingerOut();
        RegistNextStep(SetHint_42, 0.5f);
    }
    void SetHint_42()
    {
        SetButtonIsEnable(true);
        RegistNextStep(SetHint_40, 0.4f);
    }

    void SetHint_4_Over()
    {
        OverHint();

        SetButtonIsEnable(false);
    }

    #endregion -------------------------右拇指-------------------------

    #region -------------------------右拇指5-------------------------

    void SetHint_5_Start()
    {
        SetGreenHandFlag(8);

        mHintLabel.text = "接下来你可以开始实战了";

        // The button appears 2.5 s after the hint instead of after a finger loop.
        RegistNextStep(SetHint_50, 2.5f);

        PlayAudioWithIndex(5);
        CurrentIndex = 5;
    }
	void SetHint_50()
	{
		SetButtonIsEnable(true);
	}

    void SetHint_5_Over()
    {
        OverHint();

        SetButtonIsEnable(false);
    }

    #endregion -------------------------右拇指-------------------------


    #region -------------------------启动下一步-------------------------

    void RegistNextStep( HintFunction NextFunction , float NextTime )
    {
        // Overwrites any step still pending, so a group's Over call cancels the loop of the group
        // it ends.
        mNextFunction = NextFunction;
        mNextTimer = NextTime;
        mIsUpdateNext = true;
    }

    #endregion -------------------------启动下一步-------------------------

    #region -------------------------刷新逻辑-------------------------

    void Update()
    {
        UpdateTimer();
        UpdateCarWheelAngle();
        UpdateAutoNext();
    }

    void UpdateTimer()
    {
        if (!mIsUpdateNext)
            return;

        // This uses RealTime.deltaTime, which keeps counting when the game's time scale is
        // changed; the auto-advance countdown uses Time.deltaTime instead.
        mNextTimer -= RealTime.deltaTime;

        if (mNextTimer < 0)
        {
            // The flag is cleared before the call so that the step can register its successor
            // without that registration being cancelled afterwards.
            mIsUpdateNext = false;

            if (mNextFunction != null)
                mNextFunction();
        }
    }
    void UpdateCarWheelAngle()
    {
        // Maps the finger's local x between the move tween's end points to a wheel angle: t = (x −
        // to.x) / (from.x − to.x), and the angle is (t − 0.5) × 31. At to.x this gives −15.5, at
        // from.x 15.5, and halfway it gives 0.
        if (m_3D != null)
            m_3D.SetWheelAngle(((mRightFinger.transform.localPosition.x - mRightFinger.mRightFingerMove.to.x) / (mRightFinger.mRightFingerMove.from.x - mRightFinger.mRightFingerMove.to.x) - 0.5f) * 31.0f);
    }

    #endregion -------------------------刷新逻辑-------------------------

    public void MoveNext()
    {
        // Cancelling here lets the next group's first button enable start a fresh 5 s countdown.
        mIsRefreshTimer = false;

        // Before the first group starts, CurrentIndex is −1 and no case matches, so nothing
        // happens.
        switch (CurrentIndex)
        { 
            case 0:
                SetHint_0_Over();
                break;
            case 1:
                SetHint_1_Over();
                break;
            case 2:
                SetHint_2_Over();
                break;
            case 3:
                SetHint_3_Over();
                break;
            case 4:
                SetHint_4_Over();
                break;
            case 5:
                SetHint_5_Over();
                break;
        }
    }

    void SetGreenHandFlag(int FlagID)
    {
        UIGuideManager.Singleton().setGuideInCareerFlag( FlagID , false);
    }

    public void OnClickReturn()
    {
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_CLEAR_SCENE, null);
        // Needs a scene object named "Main" carrying MainGreenHand; GameObject.Find returns null
        // otherwise and the call throws.
        GameObject.Find( "Main" ).GetComponent<MainGreenHand>().StartGreenHandLevelAni();
    }
}
