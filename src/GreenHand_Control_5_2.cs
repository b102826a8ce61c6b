/*
 * Teaches the brake drift once the activation countdown allows it. The scene stops, a localized
 * hint appears and the brake button callback is registered. Pressing brake only arms the check.
 * The step completes on a later frame where the car reports a drift, or when the control timeout
 * runs out. It then resumes the game, hides the hint, deactivates and asks the parent to advance.
 */
using UnityEngine;

/// <summary>
/// 刹车漂移
/// </summary>
public class GreenHand_Control_5_2 : GreenHand_Control_Base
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
    private bool mIsStartCheck;

    private void GreenHandNext_0()
    {
        this.SetNextFunction(GreenHandNext_2, 0.05f);
    }

    private void GreenHandNext_1()
    {
        this.SetNextFunction(GreenHandNext_2, this.m_CommonDuration);
    }

    private void GreenHandNext_2()
    {
        string[] content = new string[]{
			Localization.Get("GreenHand_7"),
            Localization.Get("GreenHand_8")
            };
        this.m_Hint.ShowGreenHandHint(Localization.Get("GreenHand_9"), content, 2);
        this.SetNextFunction(GreenHandNext_20, m_ControlDuration);
        StartBreakButtonCheck();
    }
    #endregion

    protected override void Update()
    {
        if (!this.mIsActive)
        {
            return;
        }
        base.Update();
        // The drift check runs every frame, after the base timer has ticked.
        this.UpdateCheckBreak();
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


    #region Break
    private void StartBreakButtonCheck()
    {
        this.m_GreenHandUI.SetClickBreakCallBack(ClickBreakCallBack);
    }

    private void StartNo2ButtonCheck()
    {
        this.m_Car.mNo2Value = this.m_Car.mParameter.GetNo2();
        this.m_GreenHandUI.SetClickNo2CallBack(ClickNo2CallBack);
    }

    private void ClickNo2CallBack()
    {
        this.GreenHandNext_20();
    }

    private void ClickBreakCallBack()
    {
        // The flag is never cleared, so after one press any later drift completes the step.
        this.mIsStartCheck = true;
    }

    private void UpdateCheckBreak()
    {
        // A drift that happens before the brake press does not count.
        if (this.m_Car.mIsDrift && mIsStartCheck)
        {
            this.GreenHandNext_20();
        }
    }

    #endregion
}
