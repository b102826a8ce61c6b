/*
 * Runs the final guide step once SetActiveWithID has armed it. Reaching the trigger shows a
 * success title and hands the car to AI control. A collision before that shows a red failure title
 * and replays the section. The failure path stops the game, hides the guide and raises a mask.
 * After 0.8 it puts the car back at the position for m_GreenHandID, resumes play and shows the
 * stored title again. mIsEnable marks a running sequence and blocks re-entry until WaitShow clears
 * it.
 */
using UnityEngine;

/// <summary>
/// 游戏结束时将赛车交由AI控制
/// </summary>
public class GameHand_Control_Over : GameHand_Base
{
    private string TitleStr;

    private bool IsWaitShow;

    private float mWaitShowTimer;

    private void OnEnable()
    {
        RegistEvent(GameEvent.GreenHandEvent.EVENT_GREENHAND_CAR_COLLIDE, OnHandleCarCollide);
    }

    private void OnDisable()
    {
        UnRegistEvent(GameEvent.GreenHandEvent.EVENT_GREENHAND_CAR_COLLIDE, OnHandleCarCollide);
    }

    public void SetActiveWithID(int ID, string TargetStr)
    {
        this.mIsActive = true;
        this.m_GreenHandID = ID;
        this.TitleStr = TargetStr;
    }

    public void HitTrigger(GamePropsTrigger Target)
    {
        // Ignore the trigger while a success or failure sequence is already running.
        if (this.mIsEnable)
        {
            return;
        }
        if (!this.GetIsActive())
        {
            return;
        }
        // Disarming here makes later collisions return early, so a crash after success cannot
        // start the failure path.
        this.mIsActive = false;
        this.SetIsEnable(true);

        this.m_Hint.SetIsShowGameTitle(true);
        this.m_Hint.SetIsShowTitleScaleAction();
        this.m_Hint.SetGameTitle("目标成功");
        this.SetNextFunction(GreenHandNext_2, 0.03f);
    }

    private void GreenHandNext_0()
    {
        this.SendEvent(GameEvent.GreenHandEvent.EVENT_GREENHAND_SHOW_GREENHAND);
        this.SetNextFunction(GreenHandNext_1, 0.05f);
    }

    private void GreenHandNext_1()
    {
        m_Hint.SetSaid(true);
        this.m_Hint.SetGrilSaid("目标成功！", 1.5f, GreenHandNext_2);
    }

    private void GreenHandNext_2()
    {
        this.SendEvent(GameEvent.GreenHandEvent.EVENT_GREENHAND_HIDE_GREENHAND);
        // Deactivating the object triggers OnDisable, which unregisters the collide handler and
        // stops Update. After this, no failure sequence or wait timer can run.
        gameObject.SetActive(false);
        this.m_Car.SetIsControlByAI(true);
        m_Hint.SetIsShowGameTitle(true);
    }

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

        // Clearing the busy flag lets the next collision or trigger be handled again.
        this.SetIsEnable(false);

        this.m_Hint.SetIsShowGameTitle(true);
        // Restores the title passed to SetActiveWithID once the retry has started.
        this.m_Hint.SetGameTitle(this.TitleStr);
    }

    protected object OnHandleCarCollide(object pSender)
    {
        // Collisions are ignored until SetActiveWithID arms the step, and again after success
        // disarms it.
        if (!this.mIsActive)
        {
            return null;
        }
        if (this.mIsEnable)
        {
            return null;
        }
        this.SetIsEnable(true);
        //描述
        this.m_Hint.SetIsShowGameTitle(true);
        this.m_Hint.SetGameTitle("目标失败！", new Color32(255, 98, 98, 255), new Color32(255, 42, 42, 255));
        //将场景重设为停止状态
        this.SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_STOP);
        this.SetNextFunction(GreenHandNext_10, 0.03f);
        return null;
    }

    private void GreenHandNext_10()
    {
        this.SetNextFunction(GreenHandNext_12, 0.05f);
    }

    private void GreenHandNext_11()
    {
    }

    private void GreenHandNext_12()
    {
        // If a mask wait is already pending, a second call does not restart it.
        if (this.IsWaitShow)
        {
            return;
        }
        this.SendEvent(GameEvent.GreenHandEvent.EVENT_GREENHAND_HIDE_GREENHAND);
        this.SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_CONTINUE);
        // WaitHide sends the stop event again right after this continue, so the scene stays frozen
        // behind the mask until WaitShow resumes it.
        this.WaitHide();
    }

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
        // Counts down one frame's share of the target frame rate each frame. At 30 fps each frame
        // takes 1/30, so the 0.8 wait lasts 24 frames.
        this.mWaitShowTimer -= 1f / (float)Application.targetFrameRate;
        if (this.mWaitShowTimer <= 0f)
        {
            this.IsWaitShow = false;
            this.WaitShow();
        }
    }
    #endregion
}
