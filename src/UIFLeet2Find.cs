/*
 * Drives the fleet search panel: Start fills in localized title and placeholder text, and Find
 * sends a search for a positive id, then closes the panel.
 */
using System;
using UnityEngine;

/// <summary>
/// 组队搜索界面脚本
/// 
/// </summary>
/// 
public class UIFLeet2Find : UIBase
{
    public UIInput m_input_find;

    public UIButton m_btn_find;
    public UILabel m_txt_title;

    // Use this for initialization
    void Start ()
    {
        m_txt_title.text = Localization.Get("FLEET_FIND_1", true);
        m_input_find.defaultText = Localization.Get("FLEET_FIND_2", true);
    }
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    public void OnClickExit()
    {
        LogManager.Log("click -> OnClickExit");
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, name);
    }

    public void OnClickFind()
    {
        uint id = 0;
        // Text that is not an unsigned integer, such as "-3" or "abc", is silently ignored.
        if (UInt32.TryParse(m_input_find.label.text,out id))
        {
            if (id>0)
            {
                FleetDataManager.Instance.ReqFindFleet(id,true);
                OnClickExit();
            }
            else
            {
                // Zero is the one parsed value rejected, with a localized tip.
                string result = Localization.Get("FLEET_FIND_3", true);
                TipManager.Instance.ShowTip(result,null,null,null);
            }
        }
    }
}
