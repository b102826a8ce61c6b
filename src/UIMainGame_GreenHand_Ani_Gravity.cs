/*
 * Runs a timed, step-by-step tutorial over the race scene using a single-slot scheduler.
 * RegistNextStep stores one callback and delay, and UpdateTimer fires it once the delay passes in
 * unscaled time. Each step chains the next, and looping steps re-register earlier ones so finger,
 * tween and car demos repeat. When a step's loop enables the Next button, a 5 second countdown
 * starts. Either the countdown or a button press calls MoveNext, which uses CurrentIndex to run
 * that step's Over method and schedule the following Start. The level-init event starts the chain,
 * and the final step's OverHint stops the game and swaps to the Over UI.
 */
using System;

using UnityEngine;



public class UIMainGame_GreenHand_Ani_Gravity : UIBase
{
    public UILabel mHintLabel;
    public UILabel mButtonLabel;
    public UIMainGame_GreenHand_Ani_Finger mLeftFinger;
    public UIMainGame_GreenHand_Ani_Finger mRightFinger;
    public Transform mRotateNode;

    public TweenRotation mRotateAction_A;
    public TweenRotation mRotateAction_B;
    public UIButton mNextButton;

    /// <summary>
    /// m_3D is read from the current level rather than built from this prefab.
    /// </summary>
    public GameObject m3DPrefab;
    public AudioClip[] mGreenHandAudio;
    private AudioSource mAudioSource;

    private GameSceneGreenHandAni m_3D;

    /// <summary>
    /// True while the auto-advance countdown runs; it also keeps SetButtonIsEnable from restarting
    /// the countdown.
    /// </summary>
    private bool mIsRefreshTimer = false;
    private float mMoveNextTimer = 0f;

    /// <summary>
    /// Signature of every scheduled tutorial step.
    /// </summary>
    delegate void HintFunction();

    bool mIsUpdateNext;
    /// <summary>
    /// Only one pending step exists, so registering a new one replaces any step still waiting.
    /// </summary>
    float mNextTimer = -1f;
    HintFunction mNextFunction;

    /// <summary>
    /// Tutorial step whose Over method MoveNext will call; -1 until the first step starts, and
    /// MoveNext does nothing for it.
    /// </summary>
    int CurrentIndex = -1;

    void SetButtonIsEnable( bool IsEnable )
    {
        mNextButton.gameObject.SetActive( IsEnable );
        // Looping steps call this on every cycle, but the countdown is set to 5 only the first
        // time, so repeated loops do not extend it.
        if (IsEnable && !mIsRefreshTimer)
        {
            mIsRefreshTimer = true;
            mMoveNextTimer = 5f;
        }
    }

    void UpdateAutoNext()
    {
        if( !mIsRefreshTimer )
        {
            return;
        }
        mMoveNextTimer -= UnityEngine.Time.deltaTime;
        // The label shows whole seconds left by truncation: 4.3 remaining shows 4, and the last
        // fraction of a second shows 0.
        SetButtonIndex( (int)mMoveNextTimer );

        if ( mMoveNextTimer <= 0f )
        {
            mIsRefreshTimer = false;
            MoveNext();
        }
    }

    void OnEnable()
    {
        RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL_FINISH, OnListenInitLevel);
    }

    void OnDisable()
    {
        UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL_FINISH, OnListenInitLevel);
    }

    void SetButtonIndex( int Index )
    {
        string currentPoint = string.Empty;
        // Cycles one, two and three dots, changing every 16 frames: frame 40 gives 40/16 = 2, so
        // three dots.
        switch ((Time.frameCount / 16) % 3)
        {
            case 0:
                currentPoint = ".";
                break;
            case 1:
                currentPoint = "..";
                break;
            case 2:
                currentPoint = "...";
                break;

        }
        // When CurrentIndex is 4 the label ends with the final-step text and no dots; other steps
        // get the continue text with dots.
        mButtonLabel.text = "(" + Index.ToString() + ")" +( CurrentIndex == 4 ? "进入游戏" : "继续" + currentPoint);
        if (CurrentIndex == 4)
        {
            mButtonLabel.transform.localPosition = new Vector3(-230, 0, 0);
        }
        else
        {
            mButtonLabel.transform.localPosition = new Vector3(-170, 0, 0);
        }
    }

    private object OnListenInitLevel(object pSender)
    {
        RegistNextStep( StartHint , 1f );

        // m_3D stays null if the current level is not a GameSceneGreenHandAni; UpdateCarWheelAngle
        // checks for that.
        m_3D = GameSceneManager.Singleton().mCurrentLevel as GameSceneGreenHandAni;
        UIGuideManager.Singleton().setGuideInCareerFlag(1 , false );

        return null;
    }

    void StartHint()
    {
        RegistNextStep( SetHint_0_Start , 0.2f );
        // The button stays hidden at the start of a step until that step's loop enables it.
        SetButtonIsEnable( false );
    }

    void OverHint()
    {
        // Marks the race tutorial as done in the user's client settings, then sets guide flag 9.
        DataUserManager.Singleton().GetUserInfo().bin_client_settings.client_settings.guide_race_flag = 1;
        SetGreenHandFlag(9);
        // The game is stopped and the demo car halted before this UI is hidden and the Over UI
        // shown.
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_STOP );
        m_3D.m_Car.SetIsStop(true);
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UIMainGame_GreenHand_Ani");
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIMainGame_GreenHand_Over");
    }

    void Start()
    {
        SetButtonIsEnable( false );

        // Uses the AudioSource on this object for every voice clip.
        mAudioSource = audio;
    }

    void PlayAudioWithIndex(int Index)
    {
        // Clip index matches the step number; five is the highest index used.
        mAudioSource.clip = mGreenHandAudio[Index];
        mAudioSource.Play();
    }

    //====================================================================

    void SetHint_0_Start()
    {
        SetGreenHandFlag(3);
        mHintLabel.text = "左右摇动手机控制赛车方向。";
        // Step 0 chain: the 0.2 s wait, then tween A plays, then 3.6 s later the button is enabled
        // and the tween replays 0.4 s after, a 4 second loop.
        mRightFinger.SetFingerPos( 0 );

        RegistNextStep( SetHint_00, 0.2f);


        PlayAudioWithIndex(0);
        CurrentIndex = 0;
    }

    void SetHint_00()
    {
        mRotateAction_A.ResetToBeginning();
        mRotateAction_A.PlayForward();

        RegistNextStep( SetHint_03 , 3.6f );
    }

    void SetHint_03()
    {
        RegistNextStep(SetHint_00 , 0.4f);

        SetButtonIsEnable( true );
    }

    void SetHint_0_Over()
    {
        mRotateAction_A.ResetToBeginning();
        // Disabling the tween stops the rotation driving the wheel angle before step 3 is
        // scheduled.
        mRotateAction_A.enabled = false;

        RegistNextStep(SetHint_3_Start, 0.2f);

        SetButtonIsEnable( false );
    }
    
    //====================================================================

    void SetHint_1_Start()
    {
        SetGreenHandFlag(4);
        mHintLabel.text = "滑动越大则赛车的转向越大，滑动越小则转向越小。";

        // Step 1 loops from SetHint_14 back to SetHint_12 every 2 seconds after the first pass.
        RegistNextStep( SetHint_10, 1f);

        PlayAudioWithIndex(1);
        CurrentIndex = 1;
    }

    void SetHint_10()
    {
        mRotateAction_B.ResetToBeginning();
        mRotateAction_B.PlayForward();

        RegistNextStep(SetHint_11, 0.4f);
    }

    void SetHint_11()
    {
        RegistNextStep(SetHint_12 , 0.8f );
    }

    void SetHint_12()
    {
        RegistNextStep(SetHint_13 , 0.8f );
    }

    void SetHint_13()
    {
        RegistNextStep(SetHint_14 , 0.8f );
    }

    void SetHint_14()
    {
        RegistNextStep(SetHint_12 , 0.4f );

        SetButtonIsEnable( true );
    }

    void SetHint_1_Over()
    {
        
        RegistNextStep(SetHint_3_Start, 0.2f);

        SetButtonIsEnable( false );
    }

    //====================================================================

    void SetHint_2_Start()
    {
        SetGreenHandFlag(5);
        mHintLabel.text = "释放方向键后，赛车方向会自动回正。";

        PlayAudioWithIndex(2);
        SetButtonIsEnable( true );

        CurrentIndex = 2;

        // Playing tween B in reverse returns the rotate node, and therefore the demo wheels,
        // toward its start pose.
        mRotateAction_B.PlayReverse();
    }



    void SetHint_20()
    {
        mRightFinger.SetFingerClick();
        RegistNextStep(SetHint_21, 0.4f);
    }

    void SetHint_21()
    {
        RegistNextStep(SetHint_22, 0.8f);
    }

    void SetHint_22()
    {
        mLeftFinger.SetFingerClick();
        // Drift is switched on 0.2 s after the left finger clicks and off again after 1.25 s more.
        RegistNextStep(SetHint_23_0, 0.2f);
    }

    void SetHint_23_0()
    {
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
        SetButtonIsEnable( true );
        RegistNextStep(SetHint_22, 0.4f);
    }

    void SetHint_25()
    {
        RegistNextStep(SetHint_20, 0.4f);

        SetButtonIsEnable( true );
    }

    void SetHint_2_Over()
    {
        m_3D.SetDrift(false);
        mLeftFinger.SetFingerToInit();

        RegistNextStep(SetHint_3_Start, 0.2f);

        SetButtonIsEnable( false );
    }

    //====================================================================

    void SetHint_3_Start()
    {
        SetGreenHandFlag(6);
        mHintLabel.text = "转弯时按一下刹车键进行漂移";

        PlayAudioWithIndex(3);

        // Step 3 waits 0.8 s before tween B turns the wheel, then repeats click, drift for 0.5 s
        // and release every 1.3 s.
        RegistNextStep(SetHint_30, 0.4f);

        CurrentIndex = 3;
    }

    void SetHint_30()
    {
        RegistNextStep(SetHint_31, 0.4f);
    }

    void SetHint_31()
    {

        mRotateAction_B.PlayForward();

        RegistNextStep(SetHint_32, 0.8f);
    }




    void SetHint_32()
    {
        mLeftFinger.SetFingerClick();
        RegistNextStep(SetHint_33, 0.5f);

        m_3D.SetDrift( true );
    }

    void SetHint_33()
    {
        mLeftFinger.SetFingerOut();
        RegistNextStep(SetHint_34, 0.4f);

        m_3D.SetDrift( false );
    }

    void SetHint_34()
    {
        SetButtonIsEnable( true );
        RegistNextStep(SetHint_32, 0.4f);
    }


    void SetHint_3_Over()
    {
        // Unwinds tween B and clears drift so step 4 begins with straight wheels.
        mRotateAction_B.PlayReverse();

        m_3D.SetDrift( false );

        RegistNextStep(SetHint_4_Start, 0.2f);

        SetButtonIsEnable( false );
    }
    
    //====================================================================

    void SetHint_4_Start()
    {
        SetGreenHandFlag(7);

        // Step 4 repeats: click, nitro 0.2 s later, finger out 0.3 s after that, and the button
        // shown after 0.5 s more.
        mRightFinger.SetFingerPos(0);

        mHintLabel.text = "点击喷火喷射氮气即可加速";

        RegistNextStep(SetHint_40, 0.2f);

        PlayAudioWithIndex(4);

        CurrentIndex = 4;
    }

    void SetHint_40()
    {
        mRightFinger.SetFingerClick();
        RegistNextStep(SetHint_41_0, 0.2f);
    }

    void SetHint_41_0()
    {
        m_3D.SetNo2();
        RegistNextStep(SetHint_41, 0.3f);
    }
    
    void SetHint_41()
    {
        mRightFinger.SetFingerOut();
        RegistNextStep(SetHint_42, 0.5f);
    }

    void SetHint_42()
    {
        SetButtonIsEnable( true );
        RegistNextStep(SetHint_40, 0.4f);
    }

    void SetHint_4_Over()
    {
        // Step 4's Over ends the tutorial, so the step 5 methods are not reached from this chain.
        OverHint();
        SetButtonIsEnable( false );
    }
    //====================================================================

    void SetHint_5_Start()
    {
        SetGreenHandFlag(8);
        mHintLabel.text = "接下来你可以开始实战了";
        RegistNextStep(SetHint_50, 2.5f);

        PlayAudioWithIndex(5);
        CurrentIndex = 5;
    }

    void SetHint_50()
    {
        SetButtonIsEnable( true );
    }

    void SetHint_5_Over()
    {
        OverHint();

        SetButtonIsEnable( false );        
    }

    //====================================================================

    void RegistNextStep(HintFunction NextFunction, float NextTime)
    {
        mNextFunction = NextFunction;
        // The callback fires on the first frame where the remaining time drops below zero, so a
        // 0.2 s delay lasts at least 0.2 s.
        mNextTimer = NextTime;
        mIsUpdateNext = true;
    }

    void Update()
    {
        UpdateTimer();

        UpdateCarWheelAngle();

        UpdateAutoNext();
    }

    void UpdateTimer()
    {
        if (!mIsUpdateNext)
        {
            return;
        }
        // RealTime.deltaTime is unscaled, so steps keep running while the game is stopped; the
        // auto-advance countdown uses scaled Time.deltaTime.
        mNextTimer -= RealTime.deltaTime;
        if (mNextTimer < 0)
        {
            // The flag is cleared before the callback runs so the callback can register the next
            // step without it being cancelled.
            mIsUpdateNext = false;
            if (mNextFunction != null)
            {
                mNextFunction();
            }
        }
    }

    void UpdateCarWheelAngle()
    {
        if ( m_3D != null )
        {
            // Maps the node's Z angle from 0..360 to -180..180 and scales it by -4.3: Z 350
            // becomes -10 and gives a wheel angle of 43.
            m_3D.SetWheelAngle( ( mRotateNode.eulerAngles.z > 180 ? mRotateNode.eulerAngles.z - 360 : mRotateNode.eulerAngles.z ) * -4.3f );
        }
    }

    public void MoveNext()
    {
        // Stops the countdown first so a button press and an expiring timer cannot both advance
        // the same step.
        mIsRefreshTimer = false;
        switch( CurrentIndex )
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

    void SetGreenHandFlag( int FlagID )
    {
        UIGuideManager.Singleton().setGuideInCareerFlag( FlagID , false);
    }

    public void OnClickReturn()
    {
        SendEvent( GameEvent.FightingEvent.EVENT_FIGHT_CLEAR_SCENE );
        
        // Requires an active object named "Main" that has a MainGreenHand component.
        GameObject.Find( "Main" ).GetComponent<MainGreenHand>().StartGreenHandLevelAni();
    }
}
