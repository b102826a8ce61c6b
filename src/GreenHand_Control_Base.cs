/*
 * Shared base for tutorial steps. It holds lazily resolved references to the hint dialog, the
 * tutorial control UI and the player car, plus a one-shot delayed-call timer. Subclasses call
 * SetNextFunction to queue their next stage and let Update count it down. GreenHandOver clears the
 * step's career guide flag at the end.
 */
using UnityEngine;

public class GreenHand_Control_Base : Controller
{
    //标记
    public int m_GreenHandUniID;
    //控制步骤
    public int m_GreenHandID;

    //公用冻结时间
    public float m_CommonDuration = 2.5f;

    //记录每段玩家控制时间
    public float m_ControlDuration = 25;


    //手势出现次数
    public int m_ActiveCount = 1;


    UIMainGame_GreenHand_Control_Hint m_hint;
    //提示对话框
    protected UIMainGame_GreenHand_Control_Hint m_Hint
    {
        get
        {
            if (m_hint == null)
            {
                // The as cast yields null if the UI is missing or of another type, and the lookup
                // is then repeated on the next access.
                m_hint = UIManager.Singleton().GetCurrentUIWithName("UIMainGame_GreenHand_Hint") as UIMainGame_GreenHand_Control_Hint;
            }
            return m_hint;
        }
    }

    UIMainGame_GreenHand_B m_greenHandUI;
    //控制UI
    protected UIMainGame_GreenHand_B m_GreenHandUI
    {
        get
        {
            if (m_greenHandUI == null)
            {
                m_greenHandUI = UIManager.Singleton().GetCurrentUIWithName("UIMainGame_GreenHand") as UIMainGame_GreenHand_B;
            }
            return m_greenHandUI;
        }
    }


    protected bool mIsActive;
    //激活
    protected bool mIsEnable;

    //音效资源
    public AudioClip[] mAudioList;
    public AudioSource mAudio;
    //延时器
    protected float mWaitTimer = -1;
    //下一阶段执行接口
    protected NextFunction mNextFunction;
    protected delegate void NextFunction();

    public void SetIsEnable(bool IsEnable)
    {
        mIsEnable = IsEnable;
    }

    protected void PlaySound(AudioClip TargetAudio)
    {
        mAudio.clip = TargetAudio;
        mAudio.Play();
    }


    protected GameCarPlayerGreenHand m_car;

    protected GameCarPlayer m_Car
    {
        get
        {
            if (m_car == null)
            {
                // The current level must be a GameSceneGreenHand; otherwise the as cast gives null
                // and reading m_GameCarPlayer throws.
                m_car = (GameSceneManager.Singleton().mCurrentLevel as GameSceneGreenHand).m_GameCarPlayer as GameCarPlayerGreenHand;
            }

            return m_car;
        }
    }
    // Use this for initialization
    void Start()
    {
        // Replaces any AudioSource set in the inspector with this object's own audio component.
        mAudio = audio;
    }


    protected virtual void ActiveGreenHand()
    {
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_STOP, null);
    }

    protected virtual void UnActiveGreenHand()
    {
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_CONTINUE, null);
    }

    protected void ShowGreenHandUI()
    {

    }

    /// <summary>
    /// Only one call can be pending; a new call replaces the previous target and delay. A delay of
    /// zero or less never fires, because the timer treats such values as idle.
    /// </summary>
    protected void SetNextFunction(NextFunction Target, float WaitTime)
    {
        mNextFunction = Target;
        mWaitTimer = WaitTime;
    }

    protected virtual void Update()
    {
        UpdateNextFunctionTimer();
    }

    /// <summary>
    /// Counts down 0.0333 per Update call whatever the frame time, so delays are measured in calls:
    /// 0.05 fires on the second call (0.05, then 0.0167, then below zero), and 2.5 fires on the
    /// 76th.
    /// </summary>
    void UpdateNextFunctionTimer()
    {
        if (mWaitTimer <= 0)
        {
            return;
        }
        mWaitTimer -= 0.0333f;
        if (mWaitTimer <= 0)
        {
            // Reset to -1 before the callback runs, so a callback that schedules the next stage is
            // not overwritten.
            mWaitTimer = -1;
            mNextFunction();
        }
    }

    /// <summary>
    /// Decrements on every call, so once the count reaches zero, every later call also returns
    /// true.
    /// </summary>
    protected bool GetIsActive()
    {
        m_ActiveCount--;
        return m_ActiveCount <= 0;
    }


    protected void GreenHandOver()
    {
        UIGuideManager.Singleton().setGuideInCareerFlag(m_GreenHandUniID, false);
    }
}
