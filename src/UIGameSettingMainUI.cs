/*
 * Settings screen with three on/off switches (voice, auto fire, visible control) and three quality
 * toggles. Each switch is a child object found by name ("NameLabel", "Slider", "OnLabel",
 * "OffLabel") under one entry of m_Switch. A change handler turns the slider position into 0 or 1
 * and stores it. RefreshSwitch then reads the stored values back and snaps each slider and label
 * to match, so the stored keys are what the screen shows. Quality buttons store a level through
 * SetGlobalQuality. The screen also handles logout and opening the configured forum link.
 */
using UnityEngine;

public class UIGameSettingMainUI : UIBase
{
  public UILabel m_QQLabel;
  /// <summary>
  /// Index 0, 1 and 2 are fixed to voice, auto fire and visible control. In m_QualitySwitch they
  /// are fixed to low, mid and high. Both arrays need all three entries set.
  /// </summary>
  public GameObject[] m_Switch = new GameObject[ 3 ];
  public UIToggle[] m_QualitySwitch = new UIToggle[ 3 ];
  // Use this for initialization
  void Start()
  {
    this.SetTitle ( Localization.Get ( "UISetting_4" ) );
    // Each switch entry must have a child named "NameLabel" carrying a UILabel.
    GameObject obj = OtherTool.GetChildWithName ( "NameLabel", m_Switch[0].transform ).gameObject;
    obj.GetComponent<UILabel> ().text = Localization.Get ( "UISetting_1" );

    obj = OtherTool.GetChildWithName ( "NameLabel", m_Switch[1].transform ).gameObject;
    obj.GetComponent<UILabel> ().text = Localization.Get ( "UISetting_2" );
		
    obj = OtherTool.GetChildWithName ( "NameLabel", m_Switch[2].transform ).gameObject;
    obj.GetComponent<UILabel> ().text = Localization.Get ( "UISetting_3" );

    // RefreshSwitch runs at the end of Start, so the switches show stored state from the first
    // frame.
    m_QQLabel.text = Localization.Get ( "COMMON_SERVER_QQ" );
    RefreshSwitch ();
  }

  void OnEnable ()
  {
    this.InitButtonMessage ( this.transform );
  }

  void OnDisable()
  {
  }

  void OnClickReturn()
  {
    // The name string must match the name this UI is shown and hidden under.
    this.SendEvent ( GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UIGameSettingMainUI" );
  }

  public void OnVoiceChange()
  {
    // Slider positions below 0.5 count as off. For example, a drag to 0.6 stores 1, and
    // RefreshSwitch then snaps the slider to 0.75.
    if ( OtherTool.GetChildWithName ( "Slider", m_Switch[0].transform ).gameObject.GetComponent<UISlider> ().value < 0.5f )
    {
      GlobalValueManager.SetValue<int> ( "CONFIGURE_VOICE_ENABLE", 0 );
    }
    else
    {
      GlobalValueManager.SetValue<int> ( "CONFIGURE_VOICE_ENABLE", 1 );
    }
    RefreshSwitch ();
  }

  public void OnAutoFireChange()
  {
    if ( OtherTool.GetChildWithName ( "Slider", m_Switch[1].transform ).gameObject.GetComponent<UISlider> ().value < 0.5f )
    {
      GlobalValueManager.SetValue<int> ( "CONFIGURE_AUTO_FIRE_ENABLE", 0 );
    }
    else
    {
      GlobalValueManager.SetValue<int> ( "CONFIGURE_AUTO_FIRE_ENABLE", 1 );
    }
    RefreshSwitch ();
  }

  public void OnVisibleControlChange()
  {
    if ( OtherTool.GetChildWithName ( "Slider", m_Switch[2].transform ).gameObject.GetComponent<UISlider> ().value < 0.5f )
    {
      GlobalValueManager.SetValue<int> ( "CONFIGURE_VISIBLE_CONTROL_ENABLE", 0 );
    }
    else
    {
      GlobalValueManager.SetValue<int> ( "CONFIGURE_VISIBLE_CONTROL_ENABLE", 1 );
    }
    RefreshSwitch ();
  }

  public void OnQualityControlChange0()
  {
    // The enum is stored as its int value, and RefreshSwitch casts it back.
    GlobalValueManager.SetGlobalQuality ( ( int ) GlobalConst.EQuality.low );
    RefreshSwitch ();
  }

  public void OnQualityControlChange1()
  {
    GlobalValueManager.SetGlobalQuality ( ( int ) GlobalConst.EQuality.mid );
    RefreshSwitch ();
  }
  
  public void OnQualityControlChange2()
  {
    GlobalValueManager.SetGlobalQuality ( ( int ) GlobalConst.EQuality.high );
    RefreshSwitch ();
  }

  private void RefreshSwitch()
  {
    // A key that was never stored reads as 1, so every switch starts on.
    int val = GlobalValueManager.GetValue<int> ( "CONFIGURE_VOICE_ENABLE", 1 );
    if ( val == 1 )
    {
      // The values 0.75 and 0.25 sit on either side of the 0.5 threshold used by the change
      // handlers, so reading a snapped slider gives back the same stored value.
      OtherTool.GetChildWithName ( "Slider", m_Switch[0].transform ).gameObject.GetComponent<UISlider> ().value = 0.75f;
      OtherTool.GetChildWithName ( "OnLabel", m_Switch[0].transform ).gameObject.SetActive ( true );
      OtherTool.GetChildWithName ( "OffLabel", m_Switch[0].transform ).gameObject.SetActive ( false );
    }
    else
    {
      OtherTool.GetChildWithName ( "Slider", m_Switch[0].transform ).gameObject.GetComponent<UISlider> ().value = 0.25f;
      OtherTool.GetChildWithName ( "OnLabel", m_Switch[0].transform ).gameObject.SetActive ( false );
      OtherTool.GetChildWithName ( "OffLabel", m_Switch[0].transform ).gameObject.SetActive ( true );
    }

    val = GlobalValueManager.GetValue<int> ( "CONFIGURE_AUTO_FIRE_ENABLE", 1 );
    if ( val == 1 )
    {
      OtherTool.GetChildWithName ( "Slider", m_Switch[1].transform ).gameObject.GetComponent<UISlider> ().value = 0.75f;
      OtherTool.GetChildWithName ( "OnLabel", m_Switch[1].transform ).gameObject.SetActive ( true );
      OtherTool.GetChildWithName ( "OffLabel", m_Switch[1].transform ).gameObject.SetActive ( false );
    }
    else
    {
      OtherTool.GetChildWithName ( "Slider", m_Switch[1].transform ).gameObject.GetComponent<UISlider> ().value = 0.25f;
      OtherTool.GetChildWithName ( "OnLabel", m_Switch[1].transform ).gameObject.SetActive ( false );
      OtherTool.GetChildWithName ( "OffLabel", m_Switch[1].transform ).gameObject.SetActive ( true );
    }

    val = GlobalValueManager.GetValue<int> ( "CONFIGURE_VISIBLE_CONTROL_ENABLE", 1 );
    if ( val == 1 )
    {
      OtherTool.GetChildWithName ( "Slider", m_Switch[2].transform ).gameObject.GetComponent<UISlider> ().value = 0.75f;
      OtherTool.GetChildWithName ( "OnLabel", m_Switch[2].transform ).gameObject.SetActive ( true );
      OtherTool.GetChildWithName ( "OffLabel", m_Switch[2].transform ).gameObject.SetActive ( false );
    }
    else
    {
      OtherTool.GetChildWithName ( "Slider", m_Switch[2].transform ).gameObject.GetComponent<UISlider> ().value = 0.25f;
      OtherTool.GetChildWithName ( "OnLabel", m_Switch[2].transform ).gameObject.SetActive ( false );
      OtherTool.GetChildWithName ( "OffLabel", m_Switch[2].transform ).gameObject.SetActive ( true );
    }
    int quality = GlobalValueManager.GetGlobalQuality ();
    // A stored quality that matches none of the three cases leaves the toggles unchanged.
    switch ( ( GlobalConst.EQuality ) quality )
    {
      case GlobalConst.EQuality.low:
        m_QualitySwitch[0].value = true;
        m_QualitySwitch[1].value = false;
        m_QualitySwitch[2].value = false;
        break;
      case GlobalConst.EQuality.mid:
        m_QualitySwitch[0].value = false;
        m_QualitySwitch[1].value = true;
        m_QualitySwitch[2].value = false;
        break;
      case GlobalConst.EQuality.high:
        m_QualitySwitch[0].value = false;
        m_QualitySwitch[1].value = false;
        m_QualitySwitch[2].value = true;
        break;
    }
      
  }

  /// <summary>
  /// Clears the user data, the switch-user init flag and NetGameFlow's m_InitGame before sending
  /// the change-user event with the argument 2.
  /// </summary>
  public void Logout()
  {
    DataUserManager.Singleton ().ResetData ();
    DataUserManager.Singleton ().GetUserInstance ().SetIsInitInSwitchUser ( false );
    NetGameFlow.Singleton ().m_InitGame = false;
    SendEvent ( GameEvent.FightingEvent.EVENT_FIGHT_CHANGE_USER, 2 );
  }

  public void OpenURL()
  {
    // The link comes from the app config's BBSURL field and is handed to Application.OpenURL.
    Application.OpenURL ( DataConfigAppMaster.Singleton ().m_Info.BBSURL );
  }
}
