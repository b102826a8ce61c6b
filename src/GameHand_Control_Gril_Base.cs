/*
 * Shared base for guide steps that run a scripted sequence. The hint UI, the guide UI and the
 * player car are looked up on first use and then cached. A single pending callback is scheduled
 * with SetNextFunction and fired from Update, and clips play through one AudioSource. Subclasses
 * chain steps by having each callback schedule the next one. They gate entry through the
 * GetIsActive countdown and call GreenHandOver when they finish.
 */
using UnityEngine;

public class GameHand_Control_Gril_Base : Controller
{
    public int m_GreenHandID = 0;

    public int m_GreenHandUniID;

    #region NextFunction
    protected delegate void NextFunction();

    public float m_CommonDuration = 2.5f;

    public int m_ActiveCount = 1;
    #endregion

    #region Gets
    protected UIMainGame_GreenHand_Hint m_Hint
    {
        get
        {
            if (this.m_hint == null)
            {
                this.m_hint = UIManager.Singleton().GetCurrentUIWithName("UIMainGame_GreenHand_Gril_Hint") as UIMainGame_GreenHand_Hint;
            }
            return this.m_hint;
        }
    }

    protected UIMainGame_GreenHand_B m_GreenHandUI
    {
        get
        {
            if (this.m_greenHandUI == null)
            {
                this.m_greenHandUI = UIManager.Singleton().GetCurrentUIWithName("UIMainGame_GreenHand") as UIMainGame_GreenHand_B;
            }
            return this.m_greenHandUI;
        }
    }

    protected GameCarPlayer m_Car
    {
        get
        {
            if (this.m_car == null)
            {
                // The cast to GameSceneGreenHand throws if the current level is another scene
                // type. The as-cast leaves the field null for any other car type, so in that case
                // the lookup repeats on every access.
                this.m_car = ((GameSceneGreenHand)GameSceneManager.Singleton().mCurrentLevel).m_GameCarPlayer as GameCarPlayerGreenHand;
            }
            return this.m_car;
        }
    }
    #endregion

    #region LocalData
    private UIMainGame_GreenHand_Hint m_hint;

    private UIMainGame_GreenHand_B m_greenHandUI;

    protected GameCarPlayerGreenHand m_car;
    #endregion

    protected bool mIsActive = false;

    protected bool mIsEnable = false;

    public void SetIsEnable(bool IsEnable)
    {
        this.mIsEnable = IsEnable;
    }

    #region Sounds
    public AudioClip[] mAudioList;

    /// <summary>
    /// 播放音频.
    /// </summary>
    public AudioSource mAudio;

    protected void PlaySound(AudioClip TargetAudio)
    {
        this.mAudio.clip = TargetAudio;
        this.mAudio.Play();
    }
    #endregion

    private void Start()
    {
        // Replaces any AudioSource assigned in the inspector with this object's own audio
        // component.
        this.mAudio = audio;
    }

    #region NextFunction
    protected NextFunction mNextFunction;

    protected void SetNextFunction(NextFunction Target, float WaitTime)
    {
        this.mNextFunction = Target;
        this.mWaitTimer = WaitTime;
    }
    #endregion

    #region WaitFunction
    protected float mWaitTimer = -1f;

    protected virtual void Update()
    {
        this.UpdateNextFunctionTimer();
    }

    private void UpdateNextFunctionTimer()
    {
        // A timer at or below zero means nothing is pending; -1 is the idle value.
        if (this.mWaitTimer <= 0f)
        {
            return;
        }
        // The wait counts down a fixed 0.0333 per frame, not real time. A wait of 0.03 or 0.01
        // fires on the next tick, and 2.5 needs 76 frames (2.5 / 0.0333 = 75.08).
        this.mWaitTimer -= 0.0333f;
        if (this.mWaitTimer <= 0f)
        {
            // The timer is reset to idle before invoking, so a callback that calls SetNextFunction
            // keeps its new wait instead of having it cleared.
            this.mWaitTimer = -1f;
            this.mNextFunction.Invoke();
        }
    }
    #endregion

    protected bool GetIsActive()
    {
        // Each call uses up one count. With the default of 1, the first call returns true, and
        // later calls keep returning true as the count goes negative.
        this.m_ActiveCount--;
        return this.m_ActiveCount <= 0;
    }

    protected void GreenHandOver()
    {
        // Clears the career guide flag for this step's unique ID.
        UIGuideManager.Singleton().setGuideInCareerFlag(m_GreenHandUniID, false);
    }
}
