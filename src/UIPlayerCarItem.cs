/*
 * Shows a player car's icon. ShowInfo stores the car and its config, loads the icon texture named
 * by the config's Icon field and sizes it to native pixels.
 */
using UnityEngine;

public class UIPlayerCarItem : Controller
{
    public UITexture m_car_icon;

    CarConfigInfo m_car_config;
    public PlayerCarInfo m_car_info;

    void Start()
    {
    }

    void Update()
    {

    }

    public void ShowInfo(PlayerCarInfo car_info)
    {
        m_car_info = car_info;
        m_car_config = m_car_info.car_cfg;

        m_car_icon.mainTexture = ResourcesManager.Singleton().LoadIconCarTexture(m_car_config.Icon);
        
        m_car_icon.MakePixelPerfect();
    }
}
