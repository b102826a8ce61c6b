/*
 * Hosts the fleet shop behind a tab bar that currently holds a single toggle. ShowUI may pick the
 * starting tab from an int sender before Start opens it, and a profile-tag event can switch tabs
 * later. On each enable the toggle labels, colors, button IDs and change handlers are set up.
 * OnDisable removes the same handlers, so re-enabling does not stack them.
 */
using UnityEngine;

public class UIFleet2ShopBase : UIBase
{
    public UIToggle Tab1;

    UIToggle m_curToggle = null;
    /// <summary>
    /// Sized to one entry. Awake fills it with Tab1, and every loop and openTab index into it.
    /// </summary>
    UIToggle[] m_togList = new UIToggle[1];

    /// <summary>
    /// One-based tab number; openTab converts it to an array index.
    /// </summary>
    int m_tab = 1;

    public static int TAG_SHOP = 1;
    void Start()
    {
        openTab(m_tab);
    }

    void Awake()
    {
        m_togList[0] = Tab1;
    }

    public override void ShowUI(object pSender)
    {
        base.ShowUI(pSender);
        if (pSender is int)
        {
            m_tab = (int)pSender;
        }
    }

    void OnEnable()
    {
        for (int i = 0; i < m_togList.Length; i++)
        {
            UIToggle tog = m_togList[i];
            UILabel lab = tog.GetComponentInChildren<UILabel>();
            lab.color = ColorID.TAG_SELECTED;
            if (i == 0)
            {
                // The first tab's label is a format string filled with the current shop level.
                lab.text = string.Format(Localization.Get("FLEET_SHOP_5", true), FleetMyData.Instance().shop_lv);
            }
            else
            {
                lab.text = Localization.Get("FLEET_SHOP_TAG_" + i, true);
            }

            UIButtonMessage btnMsg = tog.GetComponent<UIButtonMessage>();
            if (btnMsg != null)
            {
                btnMsg.ButtonID = "FLEET_SHOP_TAG_" + i;
            }
            // Paired with EventDelegate.Remove in OnDisable.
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

    private void OnClickReturn()
    {
        LogManager.Log("OnClickReturn");
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, name);
        ShowUIInfo uiInfo = new ShowUIInfo();
        uiInfo.UIName = "UIFleet2";
        // Hides this window, then asks for UIFleet2 with 2u as its sender.
        uiInfo.pSender = 2u;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, uiInfo);
    }

    private void OnHandleToggleChange()
    {
        UIToggle t = UIToggle.current;
        if (t.value)
        {
            if (m_curToggle != null)
            {
                m_curToggle.GetComponentInChildren<UILabel>().color = ColorID.TAG_SELECTED;
            }
            m_curToggle = t;
            m_curToggle.GetComponentInChildren<UILabel>().color = ColorID.TAG_SELECTED;
        }
        // Re-initialises button messages 0.2 seconds later. Invoke finds the method by name, so
        // this string must match initButtonMess below.
        Invoke("initButtonMess", 0.2f);
    }

    void initButtonMess()
    {
        InitButtonMessage(transform);
    }

    private void openTab(int tab)
    {
        // Clamps to zero, so both tab 1 and tab 0 select index 0.
        int index = Mathf.Max(0, tab - 1);
        m_togList[index].value = true;
    }

    private object OnChangeTag(object pSender)
    {
        if (pSender is int)
        {
            int tag = (int)pSender;
            openTab(tag);
        }
        return null;
    }
}
