/*
 * Dialog for creating a fleet. Start fills the labels, the cost icon and amount, and the name
 * length limit. OnEnable binds each toggle to a morale value and an index from config, and the
 * toggle handler records the chosen index. Create sends the whitespace-stripped name with that
 * index, closing the dialog only when the request returns true.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class UIFleet2CreateWorld : UIBase
{
    public UIInput m_txtName;
    public UITexture m_costType;
    public UILabel m_txtCreateCost;
    public GameObject m_moraleObj;
    public UILabel m_txt_1;
    public UILabel m_txt_2;

    private uint m_morale;
    private UIToggle m_curTog;
    private int m_morale_index;

    public UIToggle[] m_togList = new UIToggle[4];
    private Dictionary<UIToggle, uint> m_togByValueDic = new Dictionary<UIToggle, uint>(); 
    private Dictionary<UIToggle, uint> m_togByIndexDic = new Dictionary<UIToggle, uint>(); 

    // Use this for initialization
    void Start()
    {
        m_txt_1.text = Localization.Get("FLEET_CREATE_2");
        m_txt_2.text = Localization.Get("FLEET_CREATE_3");
        m_moraleObj.SetActive(DataConfigGame.CarTeam_NeedWorth);
        m_costType.mainTexture = ResourcesManager.Singleton().LoadIconAttrTexture(DataConfigGame.CarTeam_CreatCostType.ToString());
        m_costType.MakePixelPerfect();
        m_costType.transform.localScale = new Vector3(0.6f,0.6f,0.6f);
        m_txtCreateCost.text = AwardTool.ChangeValue(DataConfigGame.CarTeam_CreatCost);

        int lng = (int)DataConfigGame.CarTeam_TeamNameLength;

        m_txtName.characterLimit = lng;
        m_txtName.defaultText = string.Format(Localization.Get("FLEET_CREATE_1"), lng);
        // The name field sits higher (y 332) when the morale options are shown, and at y 150 when
        // they are hidden.
        m_txtName.transform.localPosition = new Vector3(m_txtName.transform.localPosition.x, DataConfigGame.CarTeam_NeedWorth ? 332 : 150, 0);
    }

    void OnEnable()
    {
        uint[] moraleArr = DataConfigGame.CarTeam_Worth;
        for (int i = 0; i < m_togList.Length; i++)
        {
            UIToggle tog = m_togList[i];
            // CarTeam_Worth must have at least as many entries as m_togList, or this indexing
            // throws.
            m_togByValueDic[tog] = moraleArr[i];
            m_togByIndexDic[tog] = (uint)i;
            tog.GetComponentInChildren<UILabel>().text = AwardTool.ChangeValue(moraleArr[i]);
            EventDelegate.Add(tog.onChange, OnHandleToggleChange);
            // The first toggle is checked on every enable, so the morale choice starts at the
            // first option.
            if (i == 0)
            {
                tog.value = true;
            }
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
    public void OnClickCreate()
    {
        // Removes every whitespace character, so " my team " becomes "myteam".
        string name = Regex.Replace(m_txtName.text, @"\s", string.Empty);
        bool str = FleetDataManager.Instance.ReqCreateWorldFleet(name, m_morale_index, true);
        if (str)
        {
            OnClickClose();
        }
    }

    public void OnClickClose()
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UIFleetCreateWorld");
    }

    private void OnHandleToggleChange()
    {
        UIToggle tog = UIToggle.current;
        // Acts only when a toggle becomes checked, so a toggle being unchecked does not overwrite
        // the recorded choice.
        if (tog.value)
        {
            m_curTog = tog;
            m_morale = m_togByValueDic[m_curTog];
            m_morale_index = (int)m_togByIndexDic[m_curTog];
        }
    }
}
