/*
 * Teaches the left turn with the same flow as the right-turn step. HitTrigger, gated by the
 * activation countdown, stops the scene, then a localized hint appears. The step ends on the
 * control timeout or when the wheel has been held left long enough. Here the hold rule sits on the
 * left check: past -2 for over 0.6 of real time. The right check completes at once above 3.
 */
using UnityEngine;

/// <summary>
/// 向左转
/// </summary>
public class GreenHand_Control_5_1 : GreenHand_Control_Base
{
    #region Hit
    public void HitTrigger(GamePropsTrigger Target)
    {
        if (!GetIsActive())
        {
            return;
        }
        this.mIsActive = true;
        this.m_GreenHandID = 3;
        this.SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_STOP, 2);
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
			Localization.Get("GreenHand_4"),
            Localization.Get("GreenHand_5")
            };
        this.m_Hint.ShowGreenHandHint(Localization.Get("GreenHand_6"), content, 1);
        // Both the timeout and the left check call GreenHandNext_20.
        this.SetNextFunction(GreenHandNext_20, m_ControlDuration);
        StartLeftGravityCheck();
    }
    #endregion

    protected override void Update()
    {
        if (!this.mIsActive)
        {
            return;
        }
        base.Update();
        UpdateLeftGravity();
        UpdateRightGravity();
    }

    /// <summary>
    /// Unlike the right-turn step, this does not deactivate its own object. It relies on the
    /// ActiveGreenHand receiver; GreenHandManager's version deactivates every entry except the next
    /// index.
    /// </summary>
    private void GreenHandNext_20()
    {
        this.SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_CONTINUE, 0);
        this.m_Hint.HideGreenHandHint();

        //终结并且发送消息
        transform.parent.SendMessage("ActiveGreenHand", gameObject, SendMessageOptions.DontRequireReceiver);
        GreenHandOver();
    }

    #region LeftGravity
    private float mRefreshTimer;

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
        if (this.m_Car.mWheelAngle < -2f)
        {
            // Real time held past -2 accumulates without reset, so short separate turns add up
            // toward 0.6.
            mRefreshTimer += Time.deltaTime / Time.timeScale;
            if (mRefreshTimer > 0.6f)
            {
                this.mIsRefreshLeftGravity = false;
                this.OverLeftGravity();
            }
        }
    }

    private void UpdateRightGravity()
    {
        if (!this.mIsRefreshRightGravity)
        {
            return;
        }
        if (this.m_Car.mWheelAngle > 3f)
        {
            // The right check finishes at once, with no hold time.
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
        // Refills the car's No2 value from its parameters before hooking up the nitro button.
        this.m_Car.mNo2Value = this.m_Car.mParameter.GetNo2();
        this.m_GreenHandUI.SetClickNo2CallBack(ClickNo2CallBack);
    }

    private void ClickNo2CallBack()
    {
        this.GreenHandNext_20();
    }

    private void ClickBreakCallBack()
    {
        // A brake press counts only when the wheel is turned more than 3 either way.
        if (Mathf.Abs(this.m_Car.mWheelAngle) > 3f)
        {
            this.GreenHandNext_20();
        }
    }
    #endregion
}
