/*
 * Displays one personal-worth category row and handles its upgrade button. ShowInfo turns the
 * stored worth into a score by dividing by Worth_unit and rounding up. It then picks the matching
 * sub-tier and fills the name, score, colored tier name and progress slider, showing either a max
 * marker or the up button. OnClickUp navigates: if the configured panel differs from panel_name it
 * opens that panel, with special handling for three names. If the configured panel is the hosting
 * one, it sends a profile tab change using the second config parameter.
 */
using UnityEngine;

public class UIWorthItem : Controller
{
    public UISprite spr_bg;
    public UISlider slider_bar;
    public UIButton btn_up;

    public UILabel txt_name;
    public UILabel txt_score;
    public UILabel txt_esteem;
    public UILabel txt_max;

    /// <summary>
    /// The score shown in the row, cached by ShowInfo.
    /// </summary>
    public uint val;

    WorthCfgInfo worth_cfg;

    /// <summary>
    /// Name of the panel hosting this row, compared with the config's target panel and hidden
    /// before another panel opens.
    /// </summary>
    public string panel_name;

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    public void ShowInfo(WorthCfgInfo t_cfg)
    {
        worth_cfg = t_cfg;

        if (worth_cfg != null)
        {
            // Rounds up; for example a worth of 2500 with a unit of 1000 gives 2.5, which becomes
            // 3.
            val = (uint)Mathf.CeilToInt(((float)ProfileDataManager.Instance.GetWorth(worth_cfg.ID) / (float)DataConfigGame.Worth_unit));
            WorthSubInfo subInfo = worth_cfg.getSubInfo(val);
            // The max marker replaces the up button only on the last tier once the score reaches
            // that tier's score.
            bool show_max = subInfo.isLast && val >= subInfo.score;//最大值

            txt_name.text = worth_cfg.name;
            txt_score.text = val.ToString() + Localization.Get("UIWorth_7");
            // Wraps the tier name in an NGUI color tag, closed by "[-]".
            txt_esteem.text = "[" + subInfo.color + "]" + subInfo.name + "[-]";
            txt_max.gameObject.SetActive(show_max);
            btn_up.gameObject.SetActive(!show_max);
            slider_bar.gameObject.SetActive(true);
            // For example, a score of 3 against a tier score of 5 fills to 0.6; the fill is capped
            // at 1.
            slider_bar.value = Mathf.Min(1, ((float)val / (float)subInfo.score));

            LogManager.Log("ID = " + worth_cfg.ID + "name = " + worth_cfg.name + ",v = " + val + ",max = " + subInfo.score);
        }
        else
        {
            txt_name.text = string.Empty;
            txt_score.text = string.Empty;
            txt_esteem.text = string.Empty;
            btn_up.gameObject.SetActive(false);
            txt_max.gameObject.SetActive(false);
            slider_bar.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 点击提升按钮
    /// </summary>
    public void OnClickUp()
    {
        LogManager.Log("点击提升按钮");
        if (worth_cfg != null)
        {
            // A different target panel is opened; the same panel means a tab switch within it.
            if (worth_cfg.open_panel_name != panel_name)//打开界面
            {
                OpenPanel();
            }
            else if (worth_cfg.haveParam && worth_cfg.param_list.Count >= 2)
            {
                // The second parameter is parsed as the tab tag that UIProfile's OnChangeTag
                // opens.
                SendEvent(GameEvent.UIEvent.EVENT_UI_CHANGE_PROFILE_TAG, int.Parse(worth_cfg.param_list[1]));
            }
            else
            {
                LogManager.Log("param have count = " + worth_cfg.param_list.Count);
            }

        }
    }

    void OpenPanel()
    {
        if (worth_cfg == null)
        {
            LogManager.Log("worth_cfg is null");
            return;
        }
        switch (worth_cfg.open_panel_name)
        {
            case "Main_UIUpdateCarInterface":
                OpenCarInterface();
                break;
            case "UILottery2":
                OpenLottery();
                break;
            case "UIBuyCarInterface":
                OpenBuyCar();
                break;
            default:
                // Default route: hide this panel, then show the configured one with the second
                // parameter string as its argument, if present.
                SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, panel_name);
                ShowUIInfo info = new ShowUIInfo();
                info.UIName = worth_cfg.open_panel_name;
                if (worth_cfg.param_list.Count > 1)
                {
                    info.pSender = worth_cfg.param_list[1];
                }
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, info);
                break;
        }
    }

    void OpenCarInterface()
    {
        // The check gets true as its argument and returns early if entry is refused, leaving the
        // current panel open.
        if (!GlobalDataManager.Singleton().CanEnterCarUpdate(true))
        {
            return;
        }
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, panel_name);
        ShowUIInfo info = new ShowUIInfo();
        info.UIName = "UIUpdateCarInterface";
        info.pSender = UICarPort.Singleton().GetCurrentCar().m_CarParmmeter;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, info);
    }

    void OpenLottery()
    {
        if (!LotteryDataManager.instance.CanOpenLottery(true))
        {
            return;
        }
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, panel_name);
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UILottery2");
    }

    void OpenBuyCar()
    {
        ShowUIInfo info = new ShowUIInfo();
        info.UIName = "UIBuyCarInterface";
        // The best unlocked car's TypeId is passed when one exists; otherwise pSender stays unset.
        if (DataUserManager.Singleton().GetUserInstance().GetBestUnlockedCar() != null)
        {
            info.pSender = DataUserManager.Singleton().GetUserInstance().GetBestUnlockedCar().TypeId;
        }
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, panel_name);
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, info);
    }
}
