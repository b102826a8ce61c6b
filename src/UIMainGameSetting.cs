/*
 * In-game settings panel that pauses the fight while it is shown and offers a control-mode choice
 * and an arrow on/off switch. Start highlights the icon matching the stored mode, caches the
 * current level's main type and syncs the switch to the stored arrow flag. Icon clicks come back
 * through ClickSwitch, which highlights that icon and broadcasts the new mode. The switch calls
 * OnVisibleControlChange, which writes the flag and redraws the switch.
 */
using UnityEngine;
using Protocol = zenvodor.protocol;

public class UIMainGameSetting : UIBase
{
    public UIMainGameSetting_Icon[] mChild;

    private int CurrentControl;
    private uint mCacheSceneType;
    public GameObject m_Switch;
    private bool isPlaySound;
    
    void Start()
    {
        CurrentControl = GlobalValueManager.GetIsEnableOtherControl();

        mChild = this.gameObject.GetComponentsInChildren<UIMainGameSetting_Icon>();

        // Without a GameSceneManager the cached type stays 0, so OnDisable takes the pre-continue
        // path.
        if (GameSceneManager.Singleton() != null)
        {
            mCacheSceneType = GameSceneManager.Singleton().mCurrentLevel.m_MainType;
        }

        for (int i = 0; i < mChild.Length; i++)
        {
            mChild[i].InitWithFather(this);
            if (CurrentControl == i || (i == 0 && CurrentControl < 0))
            {
                mChild[i].SetIsSelect(true);
            }
            else
            {
                mChild[i].SetIsSelect(false);
            }
        }

        RefreshSwitch();
    }

    void OnEnable()
    {
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_STOP_PRE_CONTINUE);
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_STOP);
    }

    void OnDisable()
    {
        // Closing resumes the fight through the pre-continue step for most level types, but
        // resumes it directly when the cached main type is 7.
        if (mCacheSceneType != 7)
        {
            SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_PRE_CONTINUE);
        }
        else
        {
            SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_CONTINUE);
        }

    }

    /// <summary>
    /// 条目选中
    /// </summary>
    /// <param name="pSender"></param>
    public void ClickSwitch(UIMainGameSetting_Icon pSender)
    {
        LogManager.Log(pSender);
        int TargetControl = int.Parse(pSender.name);
        if (TargetControl != CurrentControl)
        {
            CurrentControl = TargetControl;
        }

        for (int i = 0; i < mChild.Length; i++)
        {
            if (mChild[i] == pSender)
            {
                mChild[i].SetIsSelect(true);
            }
            else
            {
                mChild[i].SetIsSelect(false);
            }
        }
        // Unlike UIChooseControl, this panel broadcasts the mode as a fight event instead of
        // storing it in GlobalValueManager.
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_SWITCH_CONTROL, CurrentControl);
    }

    public void ClickExit()
    {
    }

    public void ClickReturn()
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, this.name);
    }

    public void OnVisibleControlChange()
    {
        // The flag from before the change is kept so PlayClickedSound can tell whether it actually
        // flipped.
        isPlaySound = GlobalValueManager.GetIsEnableArrow();
        // Slider values below 0.5 read as off, so a value of 0.3 turns the arrow off.
        if (OtherTool.GetChildWithName("Slider", m_Switch.transform).gameObject.GetComponent<UISlider>().value < 0.5f)
        {
            GlobalValueManager.SetIsEnableArrow(false);
        }
        else
        {
            GlobalValueManager.SetIsEnableArrow(true);
        }
        PlayClickedSound(GlobalValueManager.GetIsEnableArrow());
        RefreshSwitch();
    }

    private void RefreshSwitch()
    {
        bool isEnable = GlobalValueManager.GetIsEnableArrow();
        // Redrawing snaps the slider to 0.76 or 0.25, each on its own side of the 0.5 threshold.
        float sliderValue = (isEnable ? 0.76f : 0.25f);
        OtherTool.GetChildWithName("Slider", m_Switch.transform).gameObject.GetComponent<UISlider>().value = sliderValue;
        OtherTool.GetChildWithName("OnLabel", m_Switch.transform).gameObject.SetActive(isEnable);
        OtherTool.GetChildWithName("OffLabel", m_Switch.transform).gameObject.SetActive(!isEnable);
    }

    /// <summary>
    /// 开关状态改变后有音效，否则没有
    /// </summary>
    /// <param name="isPlay"></param>
    public void PlayClickedSound(bool isPlay)
    {
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_ENABLE_ARROW, isPlay);
        // The enable-arrow event is sent on every call, but the sound is held back when the flag
        // is unchanged.
        if (isPlay != isPlaySound)
        {
            SoundManager.Singleton().m_SoundEffect.Play("Button_Normal", -1);
        }
    }
}
