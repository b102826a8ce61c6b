/*
 * One row of the army welfare list. ShowInfo fills the row from a config: it decides whether the
 * player has reached it, picks the matching status text, strip sprite and button label, and fills
 * a pooled grid of reward icons. A null config clears the row and hides the button. The button
 * opens the config's guide when the goal is not reached.
 */
using UnityEngine;
using System.Collections.Generic;
/************************************************************
 * 作用：军队福利活动列表item
 ***********************************************************/
public class UIActivityFleetWelfareItem : Controller
{
	public UIButton m_btn_handle;
	public UISprite m_spr_tiao1;
	public UISprite m_spr_tiao2;
	public UILabel m_txt_title1;
	public UILabel m_txt_title2;
	public UIGrid m_grid;
	public UIActivityFleetWelfareAwardItem m_prefab;

	private FleetWelfareConfigInfo m_config;
	private Dictionary<int,UIActivityFleetWelfareAwardItem> m_itemAwardDic = new Dictionary<int, UIActivityFleetWelfareAwardItem>();

	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	public void ShowInfo(FleetWelfareConfigInfo config)
	{
		m_config = config;
		if(m_config != null)
		{
			// Reached means the player has a car team and FleetMyData's level is at least the
			// config level; level 5 against a required 5 counts as reached.
			bool isAchieve = FleetDataManager.Instance.HasCarTeam && !(FleetMyData.Instance().lv < m_config.lv);
			m_txt_title1.text = m_config.Txt;
			m_txt_title2.text = isAchieve ? m_config.TxtAchieve : m_config.TxtMiss;
			// Places the status text right after the title, offset by the title's width, so the
			// two read as one line whatever the title length.
			m_txt_title2.transform.localPosition = new Vector3(m_txt_title1.transform.localPosition.x + m_txt_title1.width,m_txt_title2.transform.localPosition.y,0);
			// One of the two strip sprites is shown and the other hidden, according to the reached
			// state.
			m_spr_tiao1.gameObject.SetActive(isAchieve);
			m_spr_tiao2.gameObject.SetActive(!isAchieve);
			m_btn_handle.gameObject.SetActive(true);
			m_btn_handle.GetComponentInChildren<UILabel>().text = isAchieve ? Localization.Get("UIActivity_39") : Localization.Get("UIActivity_40");
			ShowAwardList();
		}
		else
		{
			m_txt_title1.text = string.Empty;
			m_txt_title2.text = string.Empty;
			m_spr_tiao1.gameObject.SetActive(false);
			m_spr_tiao2.gameObject.SetActive(false);
			m_btn_handle.gameObject.SetActive(false);
		}
	}
	
	public void OnClickButton()
	{
		bool isAchieve = FleetDataManager.Instance.HasCarTeam && !(FleetMyData.Instance().lv < m_config.lv);
		// A reached row's button does nothing here.
		if(isAchieve)
		{
		}
		else if(m_config.Guide != 0)
		{
			SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UIActivity");
            UIGuideManager.Singleton().showGuideById(m_config.Guide);
		}
	}
	
	private void ShowAwardList()
	{
		// Award icons are pooled by index like the outer list: all are hidden, then one is reused
		// or created per reward.
		HideAwardList();
		if(m_config == null)
		{
			return;
		}
		UIActivityFleetWelfareAwardItem item;
		for(int i = 0;i < m_config.rewardList.Count;i++)
		{
			if(!m_itemAwardDic.TryGetValue(i,out item))
			{
				item = CreateAwardItem();
				m_itemAwardDic[i] = item;
			}
			item.name = "award" + i;
			item.gameObject.SetActive(true);
			
			item.ShowInfo(m_config.rewardList[i]);
		}
		
		m_grid.Reposition();
	}
	
	private void HideAwardList()
	{
		foreach(UIActivityFleetWelfareAwardItem item in m_itemAwardDic.Values)
		{
			item.gameObject.SetActive(false);
		}
	}
	
	private UIActivityFleetWelfareAwardItem CreateAwardItem()
	{
		UIActivityFleetWelfareAwardItem item = (UIActivityFleetWelfareAwardItem)GameObject.Instantiate(m_prefab);
		GameObjectTool.AttachToFatherWithRestore(item.gameObject,m_grid.gameObject);
		NGUITools.SetLayer(item.gameObject,m_grid.gameObject.layer);
		return item;
	}
}
