/*
 * Shows one model entry with its level, name, experience bar and icon. A null girl_info draws the
 * entry as not owned: the icon and base are grey and the effect is hidden.
 */
using UnityEngine;
using zenvodor.app.girl;
using zenvodor.protocol;
using zenvodor.app;

public class UIPlayerGirlItem : MonoBehaviour
{
    public UITexture m_girl_icon;
	public UISprite m_base;
    public UILabel m_txtLv,m_txtName;
	public UISlider m_slider;
	public UISpriteAnimation m_eff;

    LookCarGirlInfo m_girl_info;
    ModelConfigInfo m_girl_config;
    
    // Use this for initialization
	void Start()
    {
	
	}

    public void ShowInfo(LookCarGirlInfo girl_info, ModelConfigInfo config)
    {
        m_girl_info = girl_info;
        m_girl_config = config;
        m_txtLv.text = "LV" + config.Level;
        m_txtName.text = config.Name;

        // Progress is exp divided by the next level's LevelupValue, so 30 of 120 gives 0.25. With
        // no next config the bar is full, and entries that are not owned count as zero experience.
        var nextConfig = DataConfigModel.Singleton().GetModelConfigInfo(config.NextModelID);
        if (nextConfig != null)
        {
            m_slider.value = (m_girl_info != null ? m_girl_info.exp : 0) / (float)nextConfig.LevelupValue;
        }
        else
        {
            m_slider.value = 1;
        }
		
		m_girl_icon.mainTexture = ResourcesManager.Singleton().LoadIconGirlTexture(m_girl_config.Icon);
        m_girl_icon.SetIsGray(m_girl_info == null);
		m_base.SetIsGray(m_girl_info == null);
		// The effect object is optional and is skipped when it is not assigned.
		if(m_eff != null){
			m_eff.gameObject.SetActive(m_girl_info == null?false:true);
		}
    }
}
