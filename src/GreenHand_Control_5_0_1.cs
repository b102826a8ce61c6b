/*
 * Shows the nitro boost hint. HitTrigger stops the scene and shows the guide, then one spoken line
 * plays with the first clip while the nitro hint mask is up. The line's end callback clears the
 * mask, resumes the game, deactivates the object and asks the parent to advance.
 */
using UnityEngine;

/// <summary>
/// 氮气加速
/// </summary>
public class GreenHand_Control_5_0_1 : GameHand_Control_Gril_Base
{

    #region Hit
    public void HitTrigger(GamePropsTrigger Target)
    {
        this.mIsActive = true;
        this.m_GreenHandID = 3;
        this.m_Hint.SetSaid(true);
        this.m_Hint.SetIsShowTitle(0);
        this.SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_STOP, 1);
        this.SendEvent(GameEvent.GreenHandEvent.EVENT_GREENHAND_SHOW_GREENHAND);
        // Fires on the first active frame, since the base countdown drops 0.0333 per frame.
        this.SetNextFunction(GreenHandNext_1, 0.01f);
    }
    #endregion

    #region NextFunction

    private void GreenHandNext_1()
    {
        this.PlaySound(mAudioList[0]);
        this.m_GreenHandUI.SetIsShowNo2HintMask(true);
        this.m_Hint.SetGrilSaid(Localization.Get("GreenHand_3"), this.m_CommonDuration, GreenHandNext_20);
    }
    #endregion

    protected override void Update()
    {
        if (!this.mIsActive)
        {
            // The base wait timer stays idle until HitTrigger arms the step.
            return;
        }
        base.Update();
    }

    private void GreenHandNext_20()
    {
        this.m_GreenHandUI.SetIsShowNo2HintMask(false);
        this.SendEvent(GameEvent.GreenHandEvent.EVENT_GREENHAND_HIDE_GREENHAND);
        this.SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_CONTINUE, 0);
        gameObject.SetActive(false);
        this.m_Hint.SetIsShowTitle(2);

        //终结并且发送消息
        transform.parent.SendMessage("ActiveGreenHand", gameObject, SendMessageOptions.DontRequireReceiver);
        GreenHandOver();
    }
}
