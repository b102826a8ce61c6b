using UnityEngine;

/// <summary>
/// Base of the tutorial's end steps (GameHand_Control_Over, _Over_2): the coach hint and the
/// tutorial race UI found by name, the tutorial car, the one clip player and a single-slot delayed
/// call, as GameHand_Control_Gril_Base has them.
/// </summary>
public class GameHand_Base : Controller
{
    /// <summary>
    /// Set when a step is armed; sent with EVENT_GREENHAND_RESUME_GREENHAND_POS on a retry.
    /// </summary>
    public int m_GreenHandID = 0;

    public float m_CommonDuration = 2.5f;

    /// <summary>
    /// Trigger hits the step lets pass before it runs (1 = the first hit).
    /// </summary>
    public int m_ActiveCount = 1;

    protected delegate void NextFunction();

    private UIMainGame_GreenHand_Hint m_hint;

    private UIMainGame_GreenHand_B m_greenHandUI;

    protected GameCarPlayerGreenHand m_car;

    /// <summary>
    /// The coach's hint screen, looked up on first use.
    /// </summary>
    protected UIMainGame_GreenHand_Hint m_Hint
    {
        get
        {
            if (m_hint == null)
            {
                m_hint = UIManager.Singleton().GetCurrentUIWithName("UIMainGame_GreenHand_Gril_Hint") as UIMainGame_GreenHand_Hint;
            }
            return m_hint;
        }
    }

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

    /// <summary>
    /// The player's car of the tutorial scene; the current level must be a GameSceneGreenHand.
    /// </summary>
    protected GameCarPlayer m_Car
    {
        get
        {
            if (m_car == null)
            {
                m_car = ((GameSceneGreenHand)GameSceneManager.Singleton().mCurrentLevel).m_GameCarPlayer as GameCarPlayerGreenHand;
            }
            return m_car;
        }
    }

    protected bool mIsActive = false;

    /// <summary>
    /// True while a sequence of the step runs.
    /// </summary>
    protected bool mIsEnable = false;

    public void SetIsEnable(bool IsEnable)
    {
        mIsEnable = IsEnable;
    }

    public AudioClip[] mAudioList;

    public AudioSource mAudio;

    /// <summary>
    /// One source for all lines: a new clip cuts off the one playing.
    /// </summary>
    protected void PlaySound(AudioClip TargetAudio)
    {
        mAudio.clip = TargetAudio;
        mAudio.Play();
    }

    private void Start()
    {
        mAudio = audio;
    }

    protected NextFunction mNextFunction;

    protected float mWaitTimer = -1f;

    /// <summary>
    /// Calls Target after WaitTime; a later call replaces a pending one.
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
    /// Counts down 0.0333 a frame (30 frames a second), not real time.
    /// </summary>
    private void UpdateNextFunctionTimer()
    {
        if (mWaitTimer <= 0f)
        {
            return;
        }
        mWaitTimer -= 0.0333f;
        if (mWaitTimer <= 0f)
        {
            mWaitTimer = -1f;
            mNextFunction();
        }
    }

    /// <summary>
    /// Uses up one count on every call.
    /// </summary>
    protected bool GetIsActive()
    {
        m_ActiveCount--;
        return m_ActiveCount <= 0;
    }
}
