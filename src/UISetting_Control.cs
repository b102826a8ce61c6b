/*
 * Control settings page. Four cells pick a control scheme whose index is saved in
 * GlobalValueManager, and a slider switch toggles the arrow setting. Start links each cell back to
 * this object through InitWithFather and marks the saved scheme as selected. The switch is read
 * with a 0.5 threshold, then snapped to 0.76 or 0.24 by RefreshSwitch.
 */
using UnityEngine;





public class UISetting_Control : Controller
{
    /// <summary>
    /// Index of the selected scheme; a negative saved value shows cell 0 as selected at start.
    /// </summary>
    private int CurrentControl;

    public UISetting_ControlCell[] m_Child = new UISetting_ControlCell[4];

    public GameObject m_Switch;

    public UILabel[] m_LabelTitle = new UILabel[4];

    public UILabel[] m_LabelText;

    private bool isPlaySound;

    private void Start()
    {
        CurrentControl = GlobalValueManager.GetIsEnableOtherControl();
        for (int i = 0;i< m_Child.Length; ++i)
        {
            m_Child[i].InitWithFather(this);
            // A saved -1 selects cell 0, and a saved 2 selects cell 2.
            if (CurrentControl == i || (i == 0 && CurrentControl < 0))
            {
                m_Child[i].SetIsSelect(true);
            }
            else
            {
                
                m_Child[i].SetIsSelect(false);
            }
        }
        // Titles 0 and 1 share one key, and titles 2 and 3 share another.
        m_LabelTitle[0].text = Localization.Get("UISettingControlTitle0");
        m_LabelTitle[1].text = Localization.Get("UISettingControlTitle0");
        m_LabelTitle[2].text = Localization.Get("UISettingControlTitle1");
        m_LabelTitle[3].text = Localization.Get("UISettingControlTitle1");

        for (int i = 0; i < m_LabelText.Length; i++)
        {
            // Keys run UISettingControlText0, 1, ... for as many labels as are assigned.
            m_LabelText[i].text = Localization.Get("UISettingControlText" + i);
        }
        m_Switch.transform.GetComponentInChildren<UILabel>().text = Localization.Get("UISettingControlSwitch");
        RefreshSwitch();
    }

    public void ClickSwitch(UISetting_ControlCell pSender)
    {
        // The scheme index comes from the cell's GameObject name, which must parse as an integer,
        // not from its array position.
        int index = int.Parse(pSender.name);
        if(index!= CurrentControl)
        {
            CurrentControl = index;
        }
        for (int i = 0; i < m_Child.Length; ++i)
        {
            if (m_Child[i] == pSender)
            {
                m_Child[i].SetIsSelect(true);
            }
            else
            {
                m_Child[i].SetIsSelect(false);
            }
        }
        // The index is saved on every click, even when unchanged.
        GlobalValueManager.SetIsEnableOtherControl(CurrentControl);
    }
    
    public void OnVisibleControlChange()
    {
        // The old value is captured so PlayClickedSound fires only when the setting actually
        // flips.
        isPlaySound = GlobalValueManager.GetIsEnableArrow();
        float pValue = OtherTool.GetChildWithName("Slider", m_Switch.transform).gameObject.GetComponent<UISlider>().value;
        // A slider value below 0.5 means off, and 0.5 or more means on.
        if (pValue < 0.5f)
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
        bool b = GlobalValueManager.GetIsEnableArrow();
        // The handle snaps to 0.76 when on and 0.24 when off, whatever position was dragged to.
        float pValue = b ? 0.76f : 0.24f;
        OtherTool.GetChildWithName("Slider", m_Switch.transform).gameObject.GetComponent<UISlider>().value = pValue;
        OtherTool.GetChildWithName("OnLabel", m_Switch.transform).gameObject.SetActive(b);
        OtherTool.GetChildWithName("OffLabel", m_Switch.transform).gameObject.SetActive(!b);
    }


    public void PlayClickedSound(bool isPlay)
    {
        if (isPlaySound != isPlay)
        {
            SoundManager.Singleton().m_SoundEffect.Play("Button_Normal");
        }
    }
}
