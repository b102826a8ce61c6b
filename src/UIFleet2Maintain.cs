/// <summary>
/// Shows the fleet's maintenance time and cost and lets the user request maintenance. Start fills
/// the static labels and the values. While enabled, a fleet data update refreshes the values and a
/// fleet free event hides this panel by its object name.
/// </summary>
public class UIFleet2Maintain : UIBase
{
    public UILabel m_title;
    public UILabel m_txt1;
    public UILabel m_txt2;
    public UILabel m_txt3;
    public UILabel m_txtTime;
    public UILabel m_txtCost;
    public UIButton m_btnMaintain;

	private void Start()
	{
        m_title.text = Localization.Get("FLEET_MAINTAIN_1");
        m_txt1.text = Localization.Get("FLEET_MAINTAIN_2");
        m_txt2.text = Localization.Get("FLEET_MAINTAIN_3");
        m_txt3.text = Localization.Get("FLEET_MAINTAIN_4");
        m_btnMaintain.GetComponentInChildren<UILabel>().text = Localization.Get("FLEET_MAINTAIN_5");

        // Start runs only once, so after a later re-enable the labels keep their old values until
        // EVENT_FLEET_DATA_UPDATE arrives.
        ShowInfo();
	}

    private void OnEnable()
    {
        RegistEvent(GameEvent.EventFleet.EVENT_FLEET_DATA_UPDATE, OnUpdateFleet);
        RegistEvent(GameEvent.EventFleet.EVENT_FLEET_FREE, OnFreeFleet);
    }

    private void OnDisable()
    {
        UnRegistEvent(GameEvent.EventFleet.EVENT_FLEET_DATA_UPDATE, OnUpdateFleet);
        UnRegistEvent(GameEvent.EventFleet.EVENT_FLEET_FREE, OnFreeFleet);
    }

    private void ShowInfo()
    {
        uint processYear, processMonth, processDay, processHour, processMin;
        // maintaining_time is split into year, month, day, hour and minute, which fill TXT_14's
        // placeholders in that order.
        TimeUtils.GetTimeSince2009(FleetMyData.Instance().maintaining_time, out processYear, out processMonth, out processDay, out processHour, out processMin);
        m_txtTime.text = string.Format(Localization.Get("TXT_14"), processYear, processMonth, processDay, processHour, processMin);
        m_txtCost.text = FleetMyData.Instance().maintainCost + Localization.Get("FLEET_UPGRADE_8");
    }

    public void OnClickExit()
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, this.name);
    }

    public void OnClickMaintain()
    {
        LogManager.Log("click -> OnClickMaintain");
        // Nothing is redrawn here; the labels change only through OnUpdateFleet.
        FleetDataManager.Instance.ReqMaintain(true);
    }

    private object OnUpdateFleet(object pSender)
    {
        ShowInfo();
        return null;
    }

    private object OnFreeFleet(object pSender)
    {
        //解散
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, this.name);
        return null;
    }
}
