using UnityEngine;

/// <summary>
/// One car of a race's car selection list: icon, name, whether the player owns it, and a toggle
/// that reports the choice through ChangeCar(carID, toggle).
/// </summary>
public class UIShowCarInfo : MonoBehaviour
{
    public UITexture m_icon;
    public UILabel m_name;
    public UIToggle m_toggle;
    public GameObject m_lock;

    public System.Action<uint, UIToggle> ChangeCar;

    private CarConfigInfo m_config;
    private bool m_IsSetting;
    private bool m_Value;

    void Awake()
    {
        if (m_toggle != null)
        {
            EventDelegate.Add(m_toggle.onChange, OnToggleChange);
        }
    }

    public void ShowCarInfo(CarConfigInfo Config, bool IsSelected)
    {
        m_config = Config;
        if (m_icon != null)
        {
            m_icon.mainTexture = ResourcesManager.Singleton().LoadIconCarTexture(Config.Icon, Config.IsLocalPath);
        }
        if (m_name != null)
        {
            m_name.text = Config.Name;
        }
        if (m_lock != null)
        {
            m_lock.SetActive(!DataUserManager.Singleton().GetUserCarPort().GetIsOwnCar(Config.TypeId));
        }
        SetToggle(IsSelected);
    }

    /// <summary>
    /// Unticks the car without reporting it.
    /// </summary>
    public void CancelSelected()
    {
        SetToggle(false);
    }

    void SetToggle(bool Value)
    {
        if (m_toggle == null)
        {
            return;
        }
        m_IsSetting = true;
        m_toggle.value = Value;
        m_Value = Value;
        m_IsSetting = false;
    }

    void OnToggleChange()
    {
        // The toggle's start reports its state unchanged, and ChangeCar may reset it: a player's click changes it.
        if (m_IsSetting || m_config == null || ChangeCar == null || m_toggle.value == m_Value)
        {
            return;
        }
        ChangeCar(m_config.TypeId, m_toggle);
        m_Value = m_toggle.value;
    }
}
