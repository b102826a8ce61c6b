/*
 * Sound settings page. Three sliders save total, background and effect volumes, and a slider
 * switch saves voice on/off as 0 or 1 under CONFIGURE_VOICE_ENABLE. After each change the
 * SoundManager channels are updated: background and effect get total times their own level, and
 * the voice channel gets the flag times total. Start loads the saved volumes into the sliders and
 * syncs the switch.
 */
using UnityEngine;




public class UISetting_Sound : MonoBehaviour
{
    public GameObject m_SwitchVoice;

    public UISlider m_TotalSoundSlider;

    public UISlider m_SoundSlider;

    public UISlider m_SoundEffectSlider;

    public UILabel m_LabelTotal;

    public UILabel m_LabelSound;

    public UILabel m_LabelEffect;

    public UILabel m_LabelVoice;
    /// <summary>
    /// Holds the voice flag from before a change so PlayClickedSound can tell whether it flipped.
    /// </summary>
    private int isPlaySound;
    void Start()
    {
        m_TotalSoundSlider.value = GlobalValueManager.GetTotalVolume();
        m_SoundSlider.value = GlobalValueManager.GetBackgroundVolume();
        m_SoundEffectSlider.value = GlobalValueManager.GetEffectVolume();

        m_LabelTotal.text = Localization.Get("UISettingSound_Total");
        m_LabelSound.text = Localization.Get("UISettingSound_Sound");
        m_LabelEffect.text = Localization.Get("UISettingSound_Effect");
        m_LabelVoice.text = Localization.Get("UISettingSound_Voice");
        RefreshSwitch();
    }
    
    public void OnVoiceChange()
    {
        isPlaySound = GlobalValueManager.GetValue<int>("CONFIGURE_VOICE_ENABLE", 0);
        float pValue = OtherTool.GetChildWithName("Slider", m_SwitchVoice.transform).gameObject.GetComponent<UISlider>().value;
        if (pValue < 0.5f)
        {
            GlobalValueManager.SetValue<int>("CONFIGURE_VOICE_ENABLE", 0);
        }
        else
        {
            GlobalValueManager.SetValue<int>("CONFIGURE_VOICE_ENABLE", 1);
        }
        PlayClickedSound(GlobalValueManager.GetValue<int>("CONFIGURE_VOICE_ENABLE", 1));
        RefreshSwitch();
    }

    private void RefreshSwitch()
    {
        int value = GlobalValueManager.GetValue<int>("CONFIGURE_VOICE_ENABLE", 1);
        bool bvalue = value == 1;
        // Flag 0 maps to 0.24 and flag 1 to 0.76, the same snap positions as the control page
        // switch.
        float changevalue = 0.24f + value * 0.52f;
        OtherTool.GetChildWithName("Slider", m_SwitchVoice.transform).gameObject.GetComponent<UISlider>().value = changevalue;
        OtherTool.GetChildWithName("OnLabel", m_SwitchVoice.transform).gameObject.SetActive(bvalue);
        OtherTool.GetChildWithName("OffLabel", m_SwitchVoice.transform).gameObject.SetActive(!bvalue);
        float pTotalTemp = GlobalValueManager.GetTotalVolume();
        // Voice volume is the 0/1 flag times total; flag 1 at total 0.8 gives 0.8, and flag 0
        // mutes it.
        SoundManager.Singleton().m_SoundGirls.SetVolume(value * pTotalTemp);
    }

    public void OnTotalSoundChange()
    {
        // Slider values are clamped to 0..1 before they are saved.
        float pValue = Mathf.Clamp(m_TotalSoundSlider.value, 0, 1);
        GlobalValueManager.SetTotalVolume(pValue);
        HandleSoundVolumeChange();
    }

    public void OnSoundChange()
    {
        float pValue = Mathf.Clamp(m_SoundSlider.value, 0, 1);
        GlobalValueManager.SetBackgroundVolume(pValue);
        HandleSoundVolumeChange();
    }

    public void OnSoundEffectChange()
    {
        float pValue = Mathf.Clamp(m_SoundEffectSlider.value, 0, 1);
        GlobalValueManager.SetEffectVolume(pValue);
        HandleSoundVolumeChange();
    }

    private void HandleSoundVolumeChange()
    {
        float pTotalTemp = GlobalValueManager.GetTotalVolume();
        float pBackGroundTemp = GlobalValueManager.GetBackgroundVolume();
        float pEffectTemp = GlobalValueManager.GetEffectVolume();

        int value = GlobalValueManager.GetValue<int>("CONFIGURE_VOICE_ENABLE", 1);
        // Each channel is total times its own level; total 0.5 and background 0.6 give 0.3.
        SoundManager.Singleton().m_SoundBackground.SetVolume(pTotalTemp * pBackGroundTemp);
        SoundManager.Singleton().m_SoundEffect.SetVolume(pTotalTemp * pEffectTemp);
        SoundManager.Singleton().m_SoundGirls.SetVolume(value * pTotalTemp);
    }

    public void PlayClickedSound(int isPlay)
    {
        // The click sound plays only when the new flag differs from the one captured before the
        // change.
        if (isPlaySound != isPlay)
        {
            SoundManager.Singleton().m_SoundEffect.Play("Button_Normal");
        }
    }
}
