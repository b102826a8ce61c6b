/*
 * Ranking window with three tabs held in m_togList. Awake fills the array before OnEnable
 * subscribes each toggle's onChange and sets its label, so those callbacks depend on that order.
 * Start fills both header sets and selects tab m_tab. When a toggle turns on it becomes
 * m_curToggle, and the third tab swaps the titleObj header for title2Obj.
 */
using UnityEngine;

public class UIBigLeagueTop : UIBase
{
    public static int TAG_TOP = 1;
    public static int TAG_LAST_TOP = 2;
    public static int TAG_OLD_TOP = 3;

    public GameObject titleObj;
    public GameObject title2Obj;
    public UIToggle Tab1;
    public UIToggle Tab2;
    public UIToggle Tab3;
    private UIToggle m_curToggle;
    public UILabel txt_title_1;
    public UILabel txt_title_2;
    public UILabel txt_title_3;
    public UILabel txt_title_4;
    public UILabel txt_title2_1;
    public UILabel txt_title2_2;
    public UILabel txt_title2_3;
    public UILabel txt_title2_4;
    /// <summary>
    /// Index i holds the tab whose label uses key "UIBigLeagueTag_" + i, so indices run from 0 to
    /// 2.
    /// </summary>
    private UIToggle[] m_togList = new UIToggle[3];
    private int m_tab = 1;

    void Awake()
    {
        m_togList[0] = Tab1;
        m_togList[1] = Tab2;
        m_togList[2] = Tab3;
    }
    void Start()
    {
        txt_title_1.text = Localization.Get("BIG_LEAGUE_12");
        txt_title_2.text = Localization.Get("BIG_LEAGUE_13");
        txt_title_3.text = Localization.Get("BIG_LEAGUE_14");
        txt_title_4.text = Localization.Get("BIG_LEAGUE_15");
        txt_title2_1.text = Localization.Get("BIG_LEAGUE_12");
        txt_title2_2.text = Localization.Get("BIG_LEAGUE_3");
        txt_title2_3.text = Localization.Get("BIG_LEAGUE_4");
        txt_title2_4.text = Localization.Get("BIG_LEAGUE_5");
        openTab(m_tab);
    }
    void OnEnable()
    {
        for (int i = 0; i < m_togList.Length; i++)
        {
            UIToggle tog = m_togList[i];

            tog.GetComponentInChildren<UILabel>().color = ColorID.TAG_SELECTED;
            tog.GetComponentInChildren<UILabel>().text = Localization.Get("UIBigLeagueTag_" + i);
            // Subscribed again on every enable; OnDisable removes the same handler to keep it from
            // being added twice.
            EventDelegate.Add(tog.onChange, OnHandleToggleChange);
        }
    }

    void OnDisable()
    {
        for (int i = 0; i < m_togList.Length; i++)
        {
            UIToggle tog = m_togList[i];
            EventDelegate.Remove(tog.onChange, OnHandleToggleChange);
        }
    }
    private void OnHandleToggleChange()
    {
        UIToggle curToggle = UIToggle.current;
        // onChange also fires for the toggle that turns off; only the one turning on updates the
        // state.
        if (curToggle.value)
        {
            if (m_curToggle != null)
            {
                m_curToggle.GetComponentInChildren<UILabel>().color = ColorID.TAG_SELECTED;
            }
            m_curToggle = curToggle;
            m_curToggle.GetComponentInChildren<UILabel>().color = ColorID.TAG_SELECTED;
            // Only the third tab uses the second header set, whose columns reuse the keys of the
            // top-three name labels in UIBigLeague.
            bool is2 = m_curToggle == Tab3;
            title2Obj.SetActive(is2);
            titleObj.SetActive(!is2);
        }
    }

    private void openTab(int tab)
    {
        // Tabs are 1-based: tab 1 selects index 0, and 0 or less also selects index 0.
        int index = Mathf.Max(0, (tab - 1));
        m_togList[index].value = true;
    }
    public void OnClickClose()
    {
        LogManager.Log("OnClickClose");
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, transform.name);
    }
}
