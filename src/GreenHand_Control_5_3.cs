/*
 * A tutorial step that pauses the fight and, after two short scheduled delays, shows a hint with
 * two localized lines. It then fills the car's boost and waits for the boost button, with a timer
 * of m_ControlDuration as a fallback. Either path reaches GreenHandNext_20, which resumes the
 * fight, hides the step and notifies the parent. Update polls tilt only while mIsActive is set,
 * using flags that the Start*GravityCheck methods raise and the Update*Gravity methods clear once
 * they fire.
 */
using UnityEngine;

/// <summary>
/// 陀螺仪控制
/// </summary>
public class GreenHand_Control_5_3 : GreenHand_Control_Base
{
    #region Hit
    /// <summary>
    /// Tilt step; it is actually finished by the boost button or the time limit, since no tilt
    /// check is started here.
    /// </summary>
    public void HitTrigger(GamePropsTrigger Target)
    {
        if (!GetIsActive())
        {
            return;
        }
        this.mIsActive = true;
        this.m_GreenHandID = 3;
        this.SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_STOP, 2);
        // Chained delays: 0.03 s to GreenHandNext_0, then 0.05 s more before the hint appears.
        this.SetNextFunction(GreenHandNext_0, 0.03f);
    }
    #endregion

    #region NextFunction

    private void GreenHandNext_0()
    {
        this.SetNextFunction(GreenHandNext_2, 0.05f);
    }

    private void GreenHandNext_1()
    {
        SetNextFunction(GreenHandNext_2, this.m_CommonDuration);
    }

    private void GreenHandNext_2()
    {
        string[] content = new string[]{
			Localization.Get("GreenHand_10"),
            Localization.Get("GreenHand_11")
            };
        this.m_Hint.ShowGreenHandHint(Localization.Get("GreenHand_12"), content, 3);
        // Fallback: if the boost button isn't pressed within m_ControlDuration, the step ends
        // anyway.
        this.SetNextFunction(GreenHandNext_20, m_ControlDuration);
        StartNo2ButtonCheck();
    }
    #endregion

    protected override void Update()
    {
        // Nothing below runs until HitTrigger sets mIsActive, including the base update.
        if (!this.mIsActive)
        {
            return;
        }
        base.Update();
        UpdateLeftGravity();
        UpdateRightGravity();
    }

    /// <summary>
    /// Ends the step by sending the continue event that pairs with the stop sent in HitTrigger,
    /// then hiding this object and the hint. The parent is told through SendMessage, which raises
    /// no error if nothing receives it.
    /// </summary>
    private void GreenHandNext_20()
    {
        this.SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_CONTINUE, 0);
        gameObject.SetActive(false);
        this.m_Hint.HideGreenHandHint();

        //终结并且发送消息
        transform.parent.SendMessage("ActiveGreenHand", gameObject, SendMessageOptions.DontRequireReceiver);
        GreenHandOver();
    }

    #region LeftGravity
    /// <summary>
    /// Raised by the Start methods and cleared by the Update methods, so each tilt check fires at
    /// most once per start.
    /// </summary>
    private bool mIsRefreshLeftGravity;

    private bool mIsRefreshRightGravity;



    private void StartLeftGravityCheck()
    {
        this.mIsRefreshLeftGravity = true;
    }

    private void StartRightGravityCheck()
    {
        this.mIsRefreshRightGravity = true;
    }

    private void UpdateLeftGravity()
    {
        if (!this.mIsRefreshLeftGravity)
        {
            return;
        }
        // For example, x = 0.3 passes while x = 0.05 keeps polling; the flag is cleared before
        // ending so the end call isn't repeated next frame.
        if (Input.acceleration.x > 0.1f)
        {
            this.mIsRefreshLeftGravity = false;
            this.OverLeftGravity();
        }
    }

    private void UpdateRightGravity()
    {
        if (!this.mIsRefreshRightGravity)
        {
            return;
        }
        // This fires for any x below 0.1, so a level device reading 0.0 passes on the first frame.
        if (Input.acceleration.x < 0.1f)
        {
            this.mIsRefreshRightGravity = false;
            this.OverRightGravity();
        }
    }

    private void OverLeftGravity()
    {
        this.GreenHandNext_20();
    }

    private void OverRightGravity()
    {
        this.GreenHandNext_20();
    }
    #endregion

    #region Break
    private void StartBreakButtonCheck()
    {
        this.m_GreenHandUI.SetClickBreakCallBack(ClickBreakCallBack);
    }

    private void StartNo2ButtonCheck()
    {
        // Fills boost to its max so pressing the button is sure to have an effect during the
        // tutorial.
        this.m_Car.SetNo2(m_Car.mParameter.GetNo2MaxValue(), ERecoverNo2.None);
        this.m_GreenHandUI.SetClickNo2CallBack(ClickNo2CallBack);
    }

    private void ClickNo2CallBack()
    {
        // A press of the boost button ends the step.
        this.GreenHandNext_20();
    }

    private void ClickBreakCallBack()
    {
        // Any tilt past 0.1 either way counts, measured on the device x axis.
        if (Mathf.Abs(Input.acceleration.x) > 0.1f)
        {
            this.GreenHandNext_20();
        }
    }
    #endregion
}
