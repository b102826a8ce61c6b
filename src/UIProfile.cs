/*
 * Hosts a six-tab profile screen. ShowUI picks the starting tab, either from an int or from a list
 * whose first element is the tab, and the list form also returns to the main interface on close.
 * Start opens that tab. Later tab switches come from OnClickDrive or the
 * EVENT_UI_CHANGE_PROFILE_TAG event, which UIWorthItem rows send. Update polls for VIP rewards
 * every frame to show or hide the tip marker.
 */
using static zenvodor.protocol.ss2c;
using UnityEngine;
using System.Collections.Generic;

public class UIProfile : UIBase
{

    /// <summary>
    /// Tab tags are 1-based; openTab subtracts one to index m_togList.
    /// </summary>
    public static int TAG_DRIVER_FILE = 1;      //驾驶员档案    TAG_DRIVEFILE     1
    public static int TAG_TRAIN = 2;            //训练          TAG_TRAIN         2
    public static int TAG_WORTH = 3;            //个人价值      TAG_WORTH         3
    public static int TAG_POT = 4;              //奖杯墙          TAG_ACHIEVEMENTS  4
    public static int TAG_ABILITY = 5;          //驾驶员能力     TAG_DRIVER_ABILITY 5
    public static int TAG_VIP = 6;              //会员等级      TAG_VIP_LEVEL     6

    public UIToggle Tab1;
    public UIToggle Tab2;
    public UIToggle Tab3;
    public UIToggle Tab4;
    public UIToggle Tab5;
    public UIToggle Tab6;
    public UISprite VipTip;

    private UIToggle m_curToggle;
    private bool needOpenMainInterface;

    /// <summary>
    /// Filled in Awake, so OnEnable and openTab find the toggles in slot order Tab1 to Tab6.
    /// </summary>
    UIToggle[] m_togList = new UIToggle[6];
    /// <summary>
    /// Read by Start to open the first tab; it defaults to the driver file tab.
    /// </summary>
    int m_tab = 1;

    // Use this for initialization
    void Start()
    {
        SetTitle(Localization.Get("TITLE_5"));
        openTab(m_tab);

    }

    // Update is called once per frame
    void Update()
    {
        CheckTip();
    }

    void Awake()
    {
        m_togList[0] = Tab1;
        m_togList[1] = Tab2;
        m_togList[2] = Tab3;
        m_togList[3] = Tab4;
        m_togList[4] = Tab5;
        m_togList[5] = Tab6;
    }

    public override void ShowUI(object pSender)
    {
        base.ShowUI(pSender);
        if (pSender is int)
        {
            m_tab = (int)pSender;
        }
        else if (pSender is List<object>)//需要回到主界面
        {
            // The first list element must be a boxed int tab tag.
            m_tab = (int)(pSender as List<object>)[0];
            needOpenMainInterface = true;
        }
    }

    void OnEnable()
    {
        for (int i = 0; i < m_togList.Length; i++)
        {
            UIToggle tog = m_togList[i];
            tog.GetComponentInChildren<UILabel>().color = ColorID.TAG_SELECTED;
            // Label keys follow slot order, UIProfile_0 to UIProfile_5.
            tog.GetComponentInChildren<UILabel>().text = Localization.Get("UIProfile_" + i);
            UIButtonMessage tog_btn = tog.GetComponent<UIButtonMessage>();
            if (tog_btn != null)
            {
                tog_btn.ButtonID = "UIProfile_Tog_" + i;
            }
            // Added on every enable and removed in OnDisable, so the handler is not registered
            // twice.
            EventDelegate.Add(tog.onChange, OnHandleToggleChange);
        }
        InitButtonMessage(transform);
        RegistEvent(GameEvent.UIEvent.EVENT_UI_CHANGE_PROFILE_TAG, OnChangeTag);
    }

    void OnDisable()
    {
        for (int i = 0; i < m_togList.Length; i++)
        {
            UIToggle tog = m_togList[i];
            EventDelegate.Remove(tog.onChange, OnHandleToggleChange);
        }
        UnRegistEvent(GameEvent.UIEvent.EVENT_UI_CHANGE_PROFILE_TAG, OnChangeTag);
    }

    void OnClickReturn()
    {
        LogManager.Log("Return！");
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, this.name);

        // Set only when ShowUI received the list form.
        if (needOpenMainInterface)
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIMainInterface");
        }
    }

    public void OnClickDrive()
    {
        openTab(TAG_ABILITY);
    }

    void OnHandleToggleChange()
    {
        UIToggle toggle = UIToggle.current;
        if (toggle.value)
        {
            if (m_curToggle != null)
            {
                m_curToggle.GetComponentInChildren<UILabel>().color = ColorID.TAG_SELECTED;
            }
            m_curToggle = toggle;
            m_curToggle.GetComponentInChildren<UILabel>().color = ColorID.TAG_SELECTED;
        }
        // After a 0.2 second delay, the button messages under this transform are initialized
        // again.
        Invoke("initButtonMess", 0.2f);
    }

    void initButtonMess()
    {
        InitButtonMessage(transform);
    }

    void openTab(int tab)
    {
        // Tag 1 maps to index 0, and tags of 0 or below clamp to index 0.
        int real_index = Mathf.Max(0, tab - 1);
        m_togList[real_index].value = true;
    }

    /// <summary>
    /// 检查提醒信息
    /// </summary>
    void CheckTip()
    {
        CheckVipTip();
    }

    void CheckAchievementTip()
    {
        bool isOk = AchievementDataManager.Singleton().IsHaveReward();
    }

    void CheckVipTip()
    {
        bool isOk = GlobalDataManager.Singleton().IsHaveVipReward();
        VipTip.gameObject.SetActive(isOk);
    }

    object OnChangeTag(object pSender)
    {
        // Payloads other than an int are ignored.
        if (pSender is int)
        {
            int tag = (int)pSender;
            openTab(tag);
        }
        return null;
    }
}
