/*
 * Connects three NGUI sliders to three stored volume settings: master, background and effects.
 * Start loads the stored values into the sliders. Each slider's change handler clamps its value to
 * 0–1, stores it, and then reapplies the volumes. OnDefaultSet puts back 1.0, 0.5 and 1.0 and
 * stores them the same way. HandleSoundVolumeChange reads the stored keys, not the sliders, so the
 * stored values decide what the sound channels receive.
 */
using UnityEngine;
public class UIGameSetSound : MonoBehaviour {
  public UISlider m_TotalSoundSlider;
  public UISlider m_SoundSlider;
  public UISlider m_SoundEffectSlider;

  // Use this for initialization
  void Start () {
    // The defaults 1.0, 0.5 and 1.0 are repeated in HandleSoundVolumeChange and OnDefaultSet. If
    // one copy changes without the others, a setting that was never stored can show one level and
    // play another.
    m_TotalSoundSlider.value = GlobalValueManager.GetValue<float> ( "CONFIGURE_SOUND_TOTAL", 1.0f );  
    m_SoundSlider.value = GlobalValueManager.GetValue<float> ( "CONFIGURE_SOUND", 0.5f );
    m_SoundEffectSlider.value = GlobalValueManager.GetValue<float> ( "CONFIGURE_SOUND_EFFECT", 1.0f );
  }
	
  // Update is called once per frame
  void Update () {
		
  }

  public void OnTotalSoundChange()
  {
    LogManager.Log ( "total sound change:" + m_TotalSoundSlider.value );
    // The value is clamped before storing, so the stored key stays in 0–1 whatever the slider
    // reports.
    float val = Mathf.Clamp ( m_TotalSoundSlider.value, 0.0f, 1.0f );
    GlobalValueManager.SetValue<float> ( "CONFIGURE_SOUND_TOTAL", val );
    HandleSoundVolumeChange ();
  }

  public void OnSoundChange()
  {
    LogManager.Log ( "sound change:" + m_SoundSlider.value );
    float val = Mathf.Clamp ( m_SoundSlider.value, 0.0f, 1.0f );
    GlobalValueManager.SetValue<float> ( "CONFIGURE_SOUND", val );
    HandleSoundVolumeChange ();
  }

  public void OnSoundEffectChange()
  {
    LogManager.Log ( "sound eff sound change:" + m_SoundEffectSlider.value );
    float val = Mathf.Clamp ( m_SoundEffectSlider.value, 0.0f, 1.0f );
    GlobalValueManager.SetValue<float> ( "CONFIGURE_SOUND_EFFECT", val );
    HandleSoundVolumeChange ();
  }
  
  public void	OnDefaultSet()
  {
    m_TotalSoundSlider.value = 1.0f; ;
    m_SoundSlider.value = 0.5f;
    m_SoundEffectSlider.value = 1.0f;
    // The defaults are written to the sliders first and then read back from them when storing.
    GlobalValueManager.SetValue<float> ( "CONFIGURE_SOUND_TOTAL", m_TotalSoundSlider.value );
    GlobalValueManager.SetValue<float> ( "CONFIGURE_SOUND", m_SoundSlider.value );
    GlobalValueManager.SetValue<float> ( "CONFIGURE_SOUND_EFFECT", m_SoundEffectSlider.value );
    HandleSoundVolumeChange ();
  }

  public void HandleSoundVolumeChange()
  {
    float totalSound = GlobalValueManager.GetValue<float> ( "CONFIGURE_SOUND_TOTAL", 1.0f );
    float backSound = GlobalValueManager.GetValue<float> ( "CONFIGURE_SOUND", 0.5f );
    float effectSound = GlobalValueManager.GetValue<float> ( "CONFIGURE_SOUND_EFFECT", 1.0f );
    // Each channel's volume is master times its own level. For example, master 0.8 and background
    // 0.5 give 0.4. The effect and girl channels both get master times effect.
    SoundManager.Singleton ().m_SoundBackground.SetVolume ( totalSound * backSound );
    SoundManager.Singleton ().m_SoundEffect.SetVolume ( totalSound * effectSound );
    SoundManager.Singleton ().m_SoundGirls.SetVolume ( totalSound * effectSound );
  }
}
