/*
 * Introduces the bottom-left boost display with three spoken guide lines. HitTrigger stops the
 * scene and shows the guide, and each line's end callback starts the next. The last line also
 * shows the career score mask. GreenHandNext_20 removes the mask, hides the guide, resumes the
 * game, deactivates the object and asks the parent to advance.
 */
using UnityEngine;

/// <summary>
/// 左下角加速显示
/// </summary>
public class GreenHand_Control_5_0_0 : GameHand_Control_Gril_Base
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
        // With the fixed 0.0333 countdown, a 0.01 wait fires on the first active frame.
        this.SetNextFunction(GreenHandNext_1, 0.01f);
    }
    #endregion

    #region NextFunction

    private void GreenHandNext_1()
    {
        this.m_Hint.SetSaid(true);
        this.m_Hint.SetGrilSaid(Localization.Get("GreenHand_0"), this.m_CommonDuration, GreenHandNext_2);
        PlaySound(mAudioList[0]);
    }

    private void GreenHandNext_2()
    {
        // Durations scale m_CommonDuration: with the default 2.5, the three lines last 2.5, 2.6775
        // and 5.
        this.m_Hint.SetGrilSaid(Localization.Get("GreenHand_1"), this.m_CommonDuration * 1.071f, GreenHandNext_4);
        PlaySound(mAudioList[1]);
    }

    private void GreenHandNext_4()
    {
        this.m_Hint.SetGrilSaid(Localization.Get("GreenHand_2"), this.m_CommonDuration * 2f, GreenHandNext_20);
        // Uses clip index 3, so mAudioList needs at least four entries.
        PlaySound(mAudioList[3]);
        this.m_GreenHandUI.SetIsShowCarrerScoreMask(true);
    }
    #endregion

    protected override void Update()
    {
        // The base wait timer does not tick until HitTrigger sets mIsActive.
        if (!this.mIsActive)
        {
            return;
        }
        base.Update();
    }

    private void GreenHandNext_20()
    {
        this.m_GreenHandUI.SetIsShowCarrerScoreMask(false);
        this.SendEvent(GameEvent.GreenHandEvent.EVENT_GREENHAND_HIDE_GREENHAND);
        this.SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_CONTINUE, 0);
        gameObject.SetActive(false);
        this.m_Hint.SetIsShowTitle(2);

        //终结并且发送消息
        transform.parent.SendMessage("ActiveGreenHand", gameObject, SendMessageOptions.DontRequireReceiver);
        GreenHandOver();
    }
}
