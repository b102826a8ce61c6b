/*
 * Teaches the right turn once the trigger's activation countdown allows it. The scene stops and a
 * right-turn hint with tilt and slide instructions appears. The step completes either on the
 * control timeout or when the wheel stays turned right long enough. Update does nothing until
 * HitTrigger arms the step, then ticks the scheduled callbacks and the steering checks.
 * GreenHandNext_20 ends the step: it resumes the game, hides the hint, deactivates the object,
 * tells the parent to advance and clears the career guide flag.
 */
using UnityEngine;

/// <summary>
/// 右转弯
/// </summary>
public class GreenHand_Control_5_0 : GreenHand_Control_Base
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
			"向右倾斜右转弯！",
            "方向杆向右滑动右转弯！"
            };
        this.m_Hint.ShowGreenHandHint("右转弯", content, 0);
        // Whichever comes first, the timeout or the right-turn check, calls GreenHandNext_20. Once
        // that deactivates the object, Update stops, so the other path does not fire.
        this.SetNextFunction(GreenHandNext_20, m_ControlDuration);
        StartRightGravityCheck();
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
        // The left check completes on the first frame past -1.5, with no hold time.
        if (this.m_Car.mWheelAngle < -1.5f)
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
        // Time accumulates only while the wheel angle is above 2 and is not reset when it drops
        // back, so separate turns add up. Three spells of 0.25 each pass 0.6 on the third.
        if (this.m_Car.mWheelAngle > 2f)
        {
            // Dividing by timeScale turns the scaled frame time back into real time, so a slowed
            // scene does not stretch the required hold.
            mRefreshTimer += Time.deltaTime / Time.timeScale;
            if (mRefreshTimer > 0.6f)
            {
                this.mIsRefreshRightGravity = false;
                this.OverRightGravity();
            }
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
        // Refills the car's No2 value from its parameters before the nitro button callback is
        // hooked up.
        this.m_Car.mNo2Value = this.m_Car.mParameter.GetNo2();
        this.m_GreenHandUI.SetClickNo2CallBack(ClickNo2CallBack);
    }

    private void ClickNo2CallBack()
    {
        this.GreenHandNext_20();
    }

    private void ClickBreakCallBack()
    {
        // A brake press counts only while the wheel is turned more than 3 either way.
        if (Mathf.Abs(this.m_Car.mWheelAngle) > 3f)
        {
            this.GreenHandNext_20();
        }
    }
    #endregion
}
