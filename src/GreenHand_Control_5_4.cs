/*
 * Runs a pause-and-hint tutorial step that starts when a props trigger is hit. HitTrigger pauses
 * the game and schedules a chain through the base-class timer: a short delay, then the hint and
 * the break-button callback, with a fallback finish after m_ControlDuration. The step ends early
 * once the break button has been pressed and the car is drifting. Either way, GreenHandNext_20
 * resumes play, hides the step and clears its guide flag.
 */
using UnityEngine;

public class GreenHand_Control_5_4 : GreenHand_Control_Base
{
    public GreenHand_Control_5_4()
    {

    }

    /// <summary>
    /// GetIsActive counts down m_ActiveCount, so with the default of 1 the first hit starts the
    /// step, while with 2 the first hit is ignored.
    /// </summary>
    public void HitTrigger(GamePropsTrigger Target)
    {
        //是否快检测
        if (!GetIsActive())
        {
            return;
        }

        //开始
        mIsActive = true;
        //当前引导ID
        m_GreenHandID = 3;
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_STOP, 2);
        SetNextFunction(GreenHandNext_0, 0.03f);
    }


    void GreenHandNext_0()
    {
        // With the base timer's fixed 0.0333 step, this 0.05 delay runs out on the second Update.
        SetNextFunction(GreenHandNext_2, 0.05f);
    }

    void GreenHandNext_1()
    {
        SetNextFunction(GreenHandNext_2, m_CommonDuration);
    }




    void GreenHandNext_2()
    {
        string[] mText = new string[2];
        mText[0] = Localization.Get("GreenHand_13", true);
        mText[1] = Localization.Get("GreenHand_14", true);
        m_Hint.ShowGreenHandHint(Localization.Get("GreenHand_15", true), mText, 4);

        SetNextFunction(GreenHandNext_20, m_ControlDuration);

        StartBreakButtonCheck();
    }

    /// <summary>
    /// The base timer and the drift check run only after HitTrigger has set mIsActive.
    /// </summary>
    protected override void Update()
    {
        if (!mIsActive)
        {
            return;
        }

        base.Update();
        UpdateCheckBreak();
    }



    void GreenHandNext_20()
    {
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_CONTINUE, 0);
        gameObject.SetActive(false);
        m_Hint.HideGreenHandHint();
        // DontRequireReceiver keeps SendMessage from raising an error when no parent component
        // handles ActiveGreenHand.
        transform.parent.SendMessage("ActiveGreenHand", gameObject, SendMessageOptions.DontRequireReceiver);

        GreenHandOver();
    }


    private bool mIsStartCheck;
    private void StartBreakButtonCheck()
    {
        m_GreenHandUI.SetClickBreakCallBack(ClickBreakCallBack);
    }

    private void StartNo2ButtonCheck()
    {
        m_Car.mNo2Value = m_Car.mParameter.GetNo2();
        m_GreenHandUI.SetClickNo2CallBack(ClickNo2CallBack);
    }

    void ClickNo2CallBack()
    {
        GreenHandNext_20();
    }


    void ClickBreakCallBack()
    {
        mIsStartCheck = true;
    }

    /// <summary>
    /// A break press alone is not enough; the car must also be drifting on that frame or a later
    /// one.
    /// </summary>
    void UpdateCheckBreak()
    {
        if (m_Car.mIsDrift && mIsStartCheck)
        {
            GreenHandNext_20();
        }
    }
}
