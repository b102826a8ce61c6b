/*
 * Lets the player choose one of three graphics quality levels, a 30 or 60 frame-rate cap, and
 * whether screen recording is allowed. Each click handler first writes its choice to
 * GlobalValueManager and then calls a Refresh method, which reads the stored value back and
 * redraws the toggles and backgrounds from it. Start fills the localized labels and runs all three
 * refreshes, so the panel matches the saved settings when it opens. The recording switch is a
 * slider: OnVideoChange turns its position into 0 or 1, and RefreshVideo moves it back to a fixed
 * position for that value.
 */
using UnityEngine;




/// <summary>
/// Panel for graphics quality, target frame rate and the screen-recording switch.
/// </summary>
public class UISetting_Image : Controller
{
    /// <summary>
    /// Index i is the toggle whose handler stores quality i, and m_Bg uses the same index.
    /// </summary>
    public UIToggle[] m_QualitySwitch = new UIToggle[3];

    public GameObject[] m_Bg = new GameObject[3];

    public UILabel m_LableImage;

    public UILabel m_LableFPS;

    /// <summary>
    /// Index 0 is the 30 FPS toggle and index 1 the 60 FPS toggle, as the labels set in Start show.
    /// </summary>
    public UIToggle[] m_FPSSwitch = new UIToggle[2];

    public GameObject[] m_FPSBg = new GameObject[2];

    public GameObject m_SwitchVideo;
    /// <summary>
    /// Holds the recording setting from before the latest OnVideoChange, so PlayClickedSound can
    /// tell whether it changed. It is 0 until the first change.
    /// </summary>
    private int allowVideo;
    

    void Start()
    {
        // The recording switch is shown only when the platform supports recording.
        m_SwitchVideo.SetActive(DataConfigAppMaster.Singleton().m_Info.GetPlatformVideoTapeLogin());
        // Each label is found as the first UILabel among the toggle's children, so every toggle
        // prefab needs one.
        m_FPSSwitch[0].transform.GetComponentInChildren<UILabel>().text = Localization.Get("iOS_FPS_Low");
        m_FPSSwitch[1].transform.GetComponentInChildren<UILabel>().text = Localization.Get("iOS_FPS_High");

        m_QualitySwitch[0].transform.GetComponentInChildren<UILabel>().text = Localization.Get("UISettingImage0");
        m_QualitySwitch[1].transform.GetComponentInChildren<UILabel>().text = Localization.Get("UISettingImage1");
        m_QualitySwitch[2].transform.GetComponentInChildren<UILabel>().text = Localization.Get("UISettingImage2");

        m_LableImage.text = Localization.Get("UISettingImageImage");
        m_LableFPS.text = Localization.Get("UISettingImageFPS");
        RefreshSwitch();
        RefreshVideo();
        RefreshFPS();
    }

    public void OnQualityControlChange0()
    {
        // The store comes first because RefreshSwitch reads the level back from GlobalValueManager
        // and takes no argument.
        GlobalValueManager.SetGlobalQuality(0);
        RefreshSwitch();
    }
    public void OnQualityControlChange1()
    {
        GlobalValueManager.SetGlobalQuality(1);
        RefreshSwitch();
    }
    public void OnQualityControlChange2()
    {
        GlobalValueManager.SetGlobalQuality(2);
        RefreshSwitch();
    }
    private void RefreshSwitch()
    {
        int pValue = GlobalValueManager.GetGlobalQuality();

        // A stored value outside the three quality levels leaves the toggles unchanged.
        switch ((GlobalConst.EQuality)pValue)
        {
            case GlobalConst.EQuality.low:
                {
                    m_QualitySwitch[0].value = true;
                    m_QualitySwitch[1].value = false;
                    m_QualitySwitch[2].value = false;

                    // The background is hidden under the selected option and shown under the
                    // others.
                    m_Bg[0].SetActive(false);
                    m_Bg[1].SetActive(true);
                    m_Bg[2].SetActive(true);

                }
                break;
            case GlobalConst.EQuality.mid:
                {
                    m_QualitySwitch[0].value =false;
                    m_QualitySwitch[1].value = true;
                    m_QualitySwitch[2].value = false;

                    m_Bg[0].SetActive(true);
                    m_Bg[1].SetActive(false);
                    m_Bg[2].SetActive(true);
                }
                break;
            case GlobalConst.EQuality.high:
                {
                    m_QualitySwitch[0].value = false;
                    m_QualitySwitch[1].value = false;
                    m_QualitySwitch[2].value = true;

                    m_Bg[0].SetActive(true);
                    m_Bg[1].SetActive(true);
                    m_Bg[2].SetActive(false);
                }
                break;
        }
    }

    public void OnQualityControl_30FPS()
    {
        // RefreshFPS casts the stored number straight to FPSQuality, so a toggle updates only if
        // the enum values equal these rates.
        GlobalValueManager.SetFPS(30);
        RefreshFPS();

    }
    public void OnQualityControl_60FPS()
    {
        GlobalValueManager.SetFPS(60);
        RefreshFPS();
    }
    private void RefreshFPS()
    {
        int pValue = GlobalValueManager.GetFPS();
        // The frame rate is applied here, so opening the panel also applies the stored setting.
        Application.targetFrameRate = pValue;
        // Values other than 30 or 60 still set the target frame rate but change no toggle.
        switch ((GlobalConst.FPSQuality)pValue)
        {
            case GlobalConst.FPSQuality.low:
                {
                    m_FPSSwitch[0].value = true;
                    m_FPSSwitch[1].value = false;
                    m_FPSBg[0].SetActive(false);
                    m_FPSBg[1].SetActive(true);

                }
                break;
            case GlobalConst.FPSQuality.high:
                {
                    m_FPSSwitch[0].value = false;
                    m_FPSSwitch[1].value = true;
                    m_FPSBg[0].SetActive(true);
                    m_FPSBg[1].SetActive(false);
                }
                break;
        }

    }
    public void OnVideoChange()
    {
        // The previous value is captured for the click-sound comparison.
        allowVideo = GlobalValueManager.GetAllowVideo();


        // The slider is looked up by the child name "Slider". RefreshVideo leaves it at 0.24 or
        // 0.76, so a drag past the 0.5 midpoint flips the setting.
        float pValue = OtherTool.GetChildWithName("Slider", m_SwitchVideo.transform).gameObject.GetComponent<UISlider>().value;
        if (pValue < 0.5f)
        {
            GlobalValueManager.SetAllowVideo(0);
            // This event tells the recording overlay to hide or show.
            SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_HIDE_VIDEOTAPE);
        }
        else
        {
            GlobalValueManager.SetAllowVideo(1);
            SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_SHOW_VIDEOTAPE);
        }
        // The newly stored value is compared with allowVideo, which was read before the write. For
        // example, going from 0 to 1 plays the sound, while dragging and ending on the same side
        // plays nothing.
        PlayClickedSound(GlobalValueManager.GetAllowVideo());
        // Snaps the slider to the fixed position for the stored value, so a partial drag never
        // stays where it was released.
        RefreshVideo();
    }

    public void RefreshVideo()
    {
        int value = GlobalValueManager.GetAllowVideo();
        bool bvalue = value == 1;
        
        // Maps 0 to 0.24 and 1 to 0.76, which assumes the stored value is 0 or 1.
        float changevalue = 0.24f + value * 0.52f;
        OtherTool.GetChildWithName("Slider", m_SwitchVideo.transform).gameObject.GetComponent<UISlider>().value = changevalue;
        // OnLabel shows only for a stored value of exactly 1. Any other value shows OffLabel.
        OtherTool.GetChildWithName("OnLabel", m_SwitchVideo.transform).gameObject.SetActive(bvalue);
        OtherTool.GetChildWithName("OffLabel", m_SwitchVideo.transform).gameObject.SetActive(!bvalue);
    }

    public void PlayClickedSound(int isPlay)
    {
        if (allowVideo != isPlay)
        {
            SoundManager.Singleton().m_SoundEffect.Play("Button_Normal");
        }
    }
}
