/*
 * Manages four ranking tabs. Awake puts the four toggles in an array. Each OnEnable hides the tabs
 * whose IsCloseToggle check returns true, labels the rest, subscribes to their change events and
 * picks a fallback tab. Start then selects the chosen tab. Tabs are numbered from 1, and array
 * slots from 0.
 */
using UnityEngine;

public class UIActivityRankTop : MonoBehaviour 
{
    /// <summary>
    /// Tab numbers 1 to 4, the same 1-based numbering that m_tab uses.
    /// </summary>
    public static int TOP_WORTH = 1;
    public static int TOP_PASS = 2;
    public static int TOP_FLEET = 3;
    public static int TOP_PVP = 4;

    public UIToggle Tab1;
    public UIToggle Tab2;
    public UIToggle Tab3;
    public UIToggle Tab4;
    public UIGrid myGrid;

    private UIToggle m_curToggle;

    /// <summary>
    /// Slot i holds tab number i + 1. It is filled in Awake, before OnEnable loops over it.
    /// </summary>
    private UIToggle[] m_togList = new UIToggle[4];

    /// <summary>
    /// The 1-based tab to open, where 0 means none chosen yet.
    /// </summary>
    private int m_tab = 1;

    void Start()
    {
        // Unity runs Start after the first OnEnable, so this sees an m_tab already moved off a
        // closed tab.
        openTab(m_tab);


    }

    // Update is called once per frame
    void Update()
    {

    }

    void Awake()
    {
        m_togList[0] = Tab1;
        m_togList[1] = Tab2;
        m_togList[2] = Tab3;
        m_togList[3] = Tab4;

    }


    void OnEnable()
    {
        // The first open tab's 1-based number, or 0 if all four are closed.
        int defaultTab = 0;

        for (int i = 0; i < m_togList.Length; i++)
        {
            UIToggle obj = m_togList[i];
            if(IsCloseToggle(i))
            {
                // If the remembered tab is closed, it is cleared so the fallback below replaces
                // it.
                if((i + 1) == m_tab)
                {
                    m_tab = 0;
                }
                obj.gameObject.SetActive(false);
            }
            else
            {
                if(defaultTab == 0)
                {
                    defaultTab = i + 1;
                }
                obj.gameObject.SetActive(true);
                obj.GetComponentInChildren<UILabel>().color = ColorID.TAG_SELECTED;
                obj.GetComponentInChildren<UILabel>().text = Localization.Get("UIActivity_top_" + (i + 1));

                // Only open tabs get the handler here, while OnDisable removes it from all four.
                EventDelegate.Add(obj.onChange, OnHandleToggleChange);
            }
        }

        if(m_tab == 0)
        {
            // If every tab is closed, m_tab stays 0 and openTab then selects slot 0.
            m_tab = defaultTab;
        }
        myGrid.Reposition();
    }

    void OnDisable()
    {

        for (int i = 0; i < m_togList.Length; i++)
        {
            UIToggle obj = m_togList[i];
            EventDelegate.Remove(obj.onChange, OnHandleToggleChange);
        }

    }

    private void OnHandleToggleChange()
    {
        UIToggle nonSelectedToggle = UIToggle.current;
        if (nonSelectedToggle.value)
        {
            if (m_curToggle != null)
            {
                m_curToggle.GetComponentInChildren<UILabel>().color = ColorID.TAG_SELECTED;
            }
            m_curToggle = nonSelectedToggle;
            m_curToggle.GetComponentInChildren<UILabel>().color = ColorID.TAG_SELECTED;

        }
        // Schedules initButtonMess by name 0.2 seconds later on every change, whether a toggle
        // turned on or off.
        this.Invoke("initButtonMess", 0.2f);
    }

    private void openTab(int tab)
    {
        // Converts the 1-based tab to an array slot and clamps 0 to slot 0.
        int openTab = Mathf.Max(0, tab - 1);
        m_togList[openTab].value = true;
    }

    private bool IsCloseToggle(int index)
    {

        switch(index)
        {
            case 0:
                return ActivityDataManager.Instance.GetAct11();
            case 1:
                return ActivityDataManager.Instance.GetAct12();
            case 2:
                return ActivityDataManager.Instance.GetAct13();
            case 3:
                return ActivityDataManager.Instance.GetAct14();
        }
        // Any index outside 0 to 3 counts as closed.
        return true;
    }
    
    
}
