/*
 * Checks the finish line for the nitro lesson. When the trigger is hit, the cached No2 flag on the
 * guide UI decides between success and a retry. On success, a success title shows, then a spoken
 * line with the first clip, and when that line ends the game resumes and the object deactivates.
 * On failure, a red failure title shows, the guide hides and a mask covers the scene. After 0.8
 * the car is put back at the position for m_GreenHandID, and a title tells the player to press the
 * fire button for nitro.
 */
using UnityEngine;

/// <summary>
/// 通过终点并停下
/// </summary>
public class GameHand_Control_Over_2 : GameHand_Base
{
    #region Hit
    public void SetActiveWithID(int ID)
    {
        this.mIsActive = true;
        this.m_GreenHandID = ID;
    }

    public void HitTrigger(GamePropsTrigger Target)
    {
        LogManager.Log(Target + " " + this.mIsEnable);
        // Unlike GameHand_Control_Over, there is no GetIsActive countdown here; only the busy flag
        // blocks repeated hits.
        if (this.mIsEnable)
        {
            return;
        }
        // A false flag takes the failure path. That path ends in WaitShow clearing the busy flag,
        // so the next pass over the trigger is checked again.
        if (!this.m_GreenHandUI.m_CachePressNo2)
        {
            this.mIsActive = false;
            this.SetIsEnable(true);

            this.SetNextFunction(GreenHandNext_10, 0.03f);
            //将场景重设为停止状态
            this.SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_STOP);

        }
        else
        {
            this.SetIsEnable(true);
            // The success path keeps the step armed while the stop event freezes the scene for the
            // scripted lines.
            this.mIsActive = true;
            this.m_Hint.SetIsShowTitle(0);

            this.SetNextFunction(GreenHandNext_0, 0.03f);

            //将场景重设为停止状态
            this.SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_STOP);
        }
    }
    #endregion

    #region WaitShow
    private bool IsWaitShow;

    private float mWaitShowTimer;

    protected void WaitHide()
    {
        //将场景重设为停止状态
        this.SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_STOP);
        this.SendEvent(GameEvent.GreenHandEvent.EVENT_GREENHAND_SHOW_GREENHAND_MASK);
        this.mWaitShowTimer = 0.8f;
        this.IsWaitShow = true;
    }

    private void WaitShow()
    {
        this.SendEvent(GameEvent.GreenHandEvent.EVENT_GREENHAND_RESUME_GREENHAND_POS, this.m_GreenHandID);
        //将场景继续
        this.SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_CONTINUE);
        this.SendEvent(GameEvent.GreenHandEvent.EVENT_GREENHAND_HIDE_GREENHAND_MASK);

        // Clearing the busy flag here is what allows the retried run to reach HitTrigger again.
        this.SetIsEnable(false);
        //描述
        this.m_Hint.SetIsShowGameTitle(true);
        this.m_Hint.SetGameTitle("点喷火键喷射氮气！");
    }
    #endregion

    #region NextFunction
    private void GreenHandNext_0()
    {
        this.SendEvent(GameEvent.GreenHandEvent.EVENT_GREENHAND_SHOW_GREENHAND);
        // The success title stays up for a wait of 1 before the spoken line begins.
        this.SetNextFunction(GreenHandNext_2, 1f);

        this.m_Hint.SetIsShowGameTitle(true);
        this.m_Hint.SetIsShowTitleScaleAction();
        this.m_Hint.SetGameTitle("目标成功");
    }

    private void GreenHandNext_1()
    {
    }

    private void GreenHandNext_2()
    {
        this.m_Hint.SetIsShowTitle(0);
        this.m_Hint.SetGrilSaid("用自己的实力跑完赛道吧!", this.m_CommonDuration, GreenHandNext_3);
        // mAudioList must hold at least one clip, or this index throws.
        PlaySound(mAudioList[0]);
    }

    private void GreenHandNext_3()
    {
        this.SendEvent(GameEvent.GreenHandEvent.EVENT_GREENHAND_HIDE_GREENHAND);
        this.SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_CONTINUE);
        // Deactivating stops Update, so the wait and mask timers stop ticking from here on.
        this.gameObject.SetActive(false);
        m_Hint.SetIsShowGameTitle(true);
        m_Hint.SetIsShowGameTitleAction(true);
        m_Hint.SetGameTitle("跑完全程");
    }

    private void GreenHandNext_10()
    {
        this.m_Hint.SetIsShowGameTitle(true);
        this.m_Hint.SetGameTitle("目标失败！", new Color32(255, 98, 98, 255), new Color32(255, 42, 42, 255));
        this.SetNextFunction(GreenHandNext_12, 0.05f);
    }

    private void GreenHandNext_11()
    {
        this.m_Hint.SetGrilSaid("挑战失败，我们重新挑战吧,可别忘了喷射氮气", this.m_CommonDuration, GreenHandNext_12);
    }

    private void GreenHandNext_12()
    {
        if (this.IsWaitShow)
        {
            return;
        }
        this.SendEvent(GameEvent.GreenHandEvent.EVENT_GREENHAND_HIDE_GREENHAND);
        this.SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_CONTINUE);
        // The continue event was just sent, but WaitHide stops the scene again behind the mask
        // until WaitShow resumes it.
        this.WaitHide();
    }
    #endregion

    protected override void Update()
    {
        base.Update();
        UpdateNextShowTimer();
    }

    #region WaitShow
    private void UpdateNextShowTimer()
    {
        if (!this.IsWaitShow)
        {
            return;
        }
        // Same frame-rate countdown as the failure retry in GameHand_Control_Over: at 60 fps the
        // 0.8 wait takes 48 frames.
        this.mWaitShowTimer -= 1f / (float)Application.targetFrameRate;
        if (this.mWaitShowTimer <= 0f)
        {
            this.IsWaitShow = false;
            this.WaitShow();
        }
    }
    #endregion
}
