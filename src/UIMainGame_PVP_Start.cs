/*
 * Runs a PVP countdown with a row of sprites. The pre-start event enables every icon, and after
 * 0.5 s NextNumber turns icon StartNumber green, then steps down once a second with a tick sound.
 * After index 0 it plays the end clip, runs the hide tween, starts the game, enables the throttle
 * and hides the UI 2 s later.
 */
using UnityEngine;

public class UIMainGame_PVP_Start : UIBase
{
    public AudioClip mStartVideo;
    public AudioClip mEndVideo;

    public int StartNumber = 3;

    public UISprite[] mStartIcon;

    public TweenPosition mHideAni;

    public void Start()
    {
        audio.volume = SoundManager.Singleton().m_SoundEffect.GetVolume();
    }

    void OnEnable()
    {
        RegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_PRE_START, OnHandlePreStart);
    }

    void OnDisable()
    {
        UnRegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_PRE_START, OnHandlePreStart);
    }

    private object OnHandlePreStart(object pSender)
    {
        for (int i = 0; i < mStartIcon.Length; i++)
        {
            mStartIcon[i].enabled = true;
        }

        Invoke("NextNumber", 0.5f);
        return null;
    }

    private void NextNumber()
    {
        // mStartIcon needs at least StartNumber+1 entries. With 3, icons 3 down to 0 turn green:
        // three tick clips play, then the end clip.
        mStartIcon[StartNumber].spriteName = "PVP_Start_Green";
        StartNumber -= 1;
        if (StartNumber < 0)
        {
            Invoke("HideNumber", 2);
            audio.clip = mEndVideo;
            audio.Play();
            mHideAni.PlayForward();
            SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_START);
            
            SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_ENABLE_THROTTLE);
        }
        else
        {
            Invoke("NextNumber", 1);
            audio.clip = mStartVideo;
            audio.Play();
        }
    }

    private void HideNumber()
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UIMainGame_Pre_Start");
    }
}
