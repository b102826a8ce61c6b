/*
 * Shows a hint popup during a fight. A hint event carrying a UIGrilRemindSendInfo pauses the game,
 * types out the localized line for that hint type, plays its clip and remembers the callback. The
 * player can toggle a checkbox. OK resumes the game, records the hint type in GlobalValueManager
 * if the box is checked, and passes the checkbox state to the callback. After game over, hint
 * events are ignored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Payload of the hint event: which hint to show and what to call when it closes.
/// </summary>
public class UIGrilRemindSendInfo
{
    public E_CARRER_HINT_TYPE mHintType;
    public RegistFunction mCallBack;
}

public class UIMainGame_Gril_Remind : UIBase
{
    public UILabel m_RemindLabel;
    private TypewriterEffect m_LabelEffect;
    private List<String> mRemindString = new List<String>();

    public AudioClip[] mRemindAudio;
    private AudioSource mAudio;

    private E_CARRER_HINT_TYPE mCacheRemindType;
    private GameCarPlayer mCar;

    public TweenAlpha mShowAction;

    public UISprite mIsSelectSprite;

    private bool mIsGameOver = false;
    private bool mIsHint = false;
    private RegistFunction m_CallBack;

    private bool IsSelect;

    void Awake()
    {
        // The localized text is split on '|', so its entries must line up with the hint type
        // values used as indices.
        mRemindString = CommonFunction.Split<string>(Localization.Get("UIMainGame_Gril_Remind_1"),'|');
        mAudio = this.audio;
        mAudio.volume = SoundManager.Singleton().m_SoundEffect.GetVolume();
        m_LabelEffect = m_RemindLabel.GetComponent<TypewriterEffect>();
        mShowAction.gameObject.SetActive(false);
    }

    void OnEnable()
    {
        RegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_GRIL_REMIND, OnHandleGrilRemind);
        RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_OVER, OnListenGameOver);
    }

    void OnDisable()
    {
        UnRegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_GRIL_REMIND, OnHandleGrilRemind);
        UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_OVER, OnListenGameOver);
    }

    private object OnListenGameOver(object pSender)
    {
        mIsGameOver = true;
        return null;
    }

    private object OnHandleGrilRemind(object pSender)
    {
       
        if (mIsGameOver)
        {
            return null;
        }
        // Each hint starts with the checkbox at the configured default.
        IsSelect = DataConfigGame.GRemindDefaultSelect;
        mIsSelectSprite.spriteName = IsSelect ? "UI_Common_Select" : "UI_Common_8";
        SetSaid(((UIGrilRemindSendInfo)pSender).mHintType, ((UIGrilRemindSendInfo)pSender).mCallBack);
        return null;
    }

    public override void ShowUI(object pSender)
    {
        base.ShowUI(pSender);

    }

    public void SetSaid(E_CARRER_HINT_TYPE RemindIndex, RegistFunction CallBack)
    {
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_STOP);
        m_LabelEffect.enabled = false;
        m_CallBack = CallBack;

        mShowAction.gameObject.SetActive(true);
        mCacheRemindType = RemindIndex;
        mIsHint = true;
        // The hint type is cast to an index into both the text list and the clip array, and a type
        // beyond either length throws.
        m_RemindLabel.text = mRemindString[(int)RemindIndex];

        mAudio.clip = mRemindAudio[(int)RemindIndex];
        // A hint with no clip assigned only shows its text.
        if (mAudio.clip != null)
        {
            mAudio.Play();
        }
        m_LabelEffect.enabled = true;
    }

    public void OnClickNeverShow()
    {
        IsSelect = !IsSelect;
        mIsSelectSprite.spriteName = IsSelect ? "UI_Common_Select" : "UI_Common_8";
    }

    private void CloseHint(bool IsNeverHint)
    {
        if (IsSelect)
        {
            GlobalValueManager.SetIsEnableCareerHint((int)mCacheRemindType,true);
        }
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_CONTINUE);
        mShowAction.gameObject.SetActive(false);
        mIsHint = false;
        // The callback runs after the game resumes and the popup is hidden.
        m_CallBack(IsSelect);
    }

    public void OnClickOK()
    {
        CloseHint(false);
    }
}
