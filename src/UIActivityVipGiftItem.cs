/*
 * One VIP level's row, offering a day gift and a super gift. ShowInfo records whether each gift is
 * already bought, loads both configs, sets up the buttons and fills two pooled award grids. Buy
 * clicks send a request only when the user's VIP level is high enough; otherwise they open the
 * profile's VIP tab. Field events 92 and 95 rerun ShowButton, which also opens the reward popup
 * the first time it sees a gift change from unbought to bought.
 */
using UnityEngine;
using System.Collections.Generic;
using static zenvodor.protocol.ss2c;

public class UIActivityVipGiftItem : Controller {

	public uint lv = 0;
	public UIGrid dayGiftGrid;
	public UIGrid superGiftGrid;
	
	public UILabel txtVipLv;
	
	public UILabel txt_1;
	public UILabel txt_2;
	
	
	public UITexture dayBuyCostTex;
	public UITexture superBuyCostTex;
	public UILabel txtDayBuyCost;
	public UILabel txtSuperBuyCost;
	public UIButton btn_buyDayGift;
	public UIButton btn_buySuperGift;
	public UIAwardItem itemPrefab;
	
	private VipGiftConfigInfo m_configDay;
	private VipGiftConfigInfo m_configSuper;
	/// <summary>
	/// Last known bought state of each gift. ShowButton compares it with the manager to show the
	/// reward popup once per purchase.
	/// </summary>
	private bool isDrawSuper = false;
	private bool isDrawDay = false;
	/// <summary>
	/// Pooled award items for the day grid, keyed by reward index; m_item2Dic does the same for the
	/// super grid.
	/// </summary>
	private Dictionary<int,UIAwardItem> m_itemDic = new Dictionary<int, UIAwardItem>();
	private Dictionary<int,UIAwardItem> m_item2Dic = new Dictionary<int, UIAwardItem>();
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnEnable()
	{
		// Both field offsets lead to the same handler, which refreshes only the buttons; the award
		// grids stay as drawn.
		RegistEvent (GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + 92u, new RegistFunction(OnUserChange));
		RegistEvent (GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + 95u, new RegistFunction(OnUserChange));
	}
	
	void OnDisable()
	{
		UnRegistEvent (GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + 92u, new RegistFunction(OnUserChange));
		UnRegistEvent (GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + 95u, new RegistFunction(OnUserChange));
	}
	
	public void ShowInfo()
	{
		// Read before ShowButton so its purchase check starts from the current state and gives no
		// popup for gifts bought before the row was drawn.
		isDrawSuper = ActivityDataManager.Instance.IsBuySuperFinished((int)lv);
		isDrawDay = ActivityDataManager.Instance.IsBuyDayFinished((int)lv);
		
		txtVipLv.text = "VIP" + lv.ToString();
		
		m_configDay = DataConfigVipGift.Singleton().GetConfigInfo(lv,1u);
		m_configSuper = DataConfigVipGift.Singleton().GetConfigInfo(lv,2u);
		
		ShowButton();
		
		ShowAwardList();
		ShowSuperList();
	}
	
	private void ShowAwardList()
	{
		// Hiding first keeps items from a longer earlier list from staying visible. A missing
		// config leaves the grid empty.
		HideList();
		if(m_configDay == null)
		{
			LogManager.LogError("m_configDay is null");
			return;
		}
		
		int count = m_configDay.rewardList.Count;
		UIAwardItem item;
		for(int i=0;i<count;i++)
		{
			if(!m_itemDic.TryGetValue(i,out item))
			{
				item = CreateItem();
				m_itemDic[i] = item;
			}
			item.name = "award" + i;
			item.canClick = true;
			item.gameObject.SetActive(true);
			item.ShowInfo(m_configDay.rewardList[i]);
		}
		dayGiftGrid.Reposition();
	}
	
	private void ShowSuperList()
	{
		// Same pattern as the day list, but with its own pool and grid, so the two lists never
		// share items.
		Hide2List();
		if(m_configSuper == null)
		{
			LogManager.LogError("m_configSuper is null");
			return;
		}
		
		int count = m_configSuper.rewardList.Count;
		UIAwardItem item;
		for(int i=0;i<count;i++)
		{
			if(!m_item2Dic.TryGetValue(i,out item))
			{
				item = Create2Item();
				m_item2Dic[i] = item;
			}
			item.name = "award" + i;
			item.canClick = true;
			item.gameObject.SetActive(true);
			item.ShowInfo(m_configSuper.rewardList[i]);
		}
		superGiftGrid.Reposition();
	}
	
	private void HideList()
	{
		foreach (UIAwardItem item in m_itemDic.Values) 
		{
			item.gameObject.SetActive(false);
		}
	}
	
	private UIAwardItem CreateItem()
	{
		UIAwardItem item = (UIAwardItem)Object.Instantiate(itemPrefab);
		
		GameObjectTool.AttachToFatherWithRestore(item.gameObject, dayGiftGrid.gameObject);
		NGUITools.SetLayer(item.gameObject, dayGiftGrid.gameObject.layer);
		return item;
	}
	
	private void Hide2List()
	{
		foreach (UIAwardItem item in m_item2Dic.Values) 
		{
			item.gameObject.SetActive(false);
		}
	}
	
	private UIAwardItem Create2Item()
	{
		UIAwardItem item = (UIAwardItem)Object.Instantiate(itemPrefab);
		
		GameObjectTool.AttachToFatherWithRestore(item.gameObject, superGiftGrid.gameObject);
		NGUITools.SetLayer(item.gameObject, superGiftGrid.gameObject.layer);
		return item;
	}
	
	private void ShowButton()
	{
		DataUserInfo userInfo = DataUserManager.Singleton().GetUserInfo();
		if(m_configDay != null)
		{
			// Each gift has three states, checked in order. Already bought: grayed, TXT_7 text,
			// icon hidden. VIP level too low: a level text, with the button left active so a click
			// can lead to the VIP page. Otherwise: the cost icon and value.
			if(ActivityDataManager.Instance.IsBuyDayFinished((int)lv))
			{
				dayBuyCostTex.gameObject.SetActive(false);
				txtDayBuyCost.text = Localization.Get("TXT_7");
				// The text-only states use fixed label positions because the icon is hidden.
				txtDayBuyCost.transform.localPosition = new Vector3(-104, -10f, 0f);
				btn_buyDayGift.GetComponent<UISprite>().SetIsGray(true);
			}
			else if(userInfo.VipLevel < m_configDay.Level)
			{
				dayBuyCostTex.gameObject.SetActive(false);
				txtDayBuyCost.text = string.Format(Localization.Get("UIActivity_62"),m_configDay.Level);
				txtDayBuyCost.transform.localPosition = new Vector3(-140, -10f, 0f);
				btn_buyDayGift.GetComponent<UISprite>().SetIsGray(false);
			}
			else
			{
				dayBuyCostTex.gameObject.SetActive(true);
				dayBuyCostTex.mainTexture = ResourcesManager.Singleton().LoadIconAttrTexture(m_configDay.CostID.ToString(), true);
				dayBuyCostTex.MakePixelPerfect();
				btn_buyDayGift.GetComponent<UISprite>().SetIsGray(false);
				txtDayBuyCost.text = m_configDay.CostValue.ToString();
				// The label sits 10 units past half the icon's width from the icon's x. For
				// example, icon x 0 and width 40 give label x 30.
				txtDayBuyCost.transform.localPosition = new Vector3(dayBuyCostTex.transform.localPosition.x + dayBuyCostTex.width*0.5f + 10f, txtDayBuyCost.transform.localPosition.y, 0);
			}	
		}
		
		if(m_configSuper != null)
		{
			if(ActivityDataManager.Instance.IsBuySuperFinished((int)lv))
			{
				superBuyCostTex.gameObject.SetActive(false);
				txtSuperBuyCost.text = Localization.Get("TXT_7");
				txtSuperBuyCost.transform.localPosition = new Vector3(-104, -10f, 0f);
				btn_buySuperGift.GetComponent<UISprite>().SetIsGray(true);
			}
			else if(userInfo.VipLevel < m_configSuper.Level)
			{
				superBuyCostTex.gameObject.SetActive(false);
				txtSuperBuyCost.text = string.Format(Localization.Get("UIActivity_62"),m_configSuper.Level);
				txtSuperBuyCost.transform.localPosition = new Vector3(-140, -10f, 0f);
				btn_buySuperGift.GetComponent<UISprite>().SetIsGray(false);
			}
			else
			{
				superBuyCostTex.gameObject.SetActive(true);
				superBuyCostTex.mainTexture = ResourcesManager.Singleton().LoadIconAttrTexture(m_configSuper.CostID.ToString(), true);
				superBuyCostTex.MakePixelPerfect();
				btn_buySuperGift.GetComponent<UISprite>().SetIsGray(false);
				txtSuperBuyCost.text = m_configSuper.CostValue.ToString();
				txtSuperBuyCost.transform.localPosition = new Vector3(superBuyCostTex.transform.localPosition.x + superBuyCostTex.width*0.5f + 10f, txtSuperBuyCost.transform.localPosition.y, 0f);
			}	
		}
		
		//纠正IS_FIRST(主要是防止用户在别处购买)
		if(!isDrawSuper && ActivityDataManager.Instance.IsBuySuperFinished((int)lv))
		{
			// The flag is set first so later field events don't reopen the popup. The popup gets
			// the config's full reward list.
			isDrawSuper = true;
			if(m_configSuper != null)
			{
				ShowUIInfo param = new ShowUIInfo();
				param.UIName = "UIGetReward";
				param.pSender = m_configSuper.rewardList;
					
				SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI,param);
			}
		}
		
		if(!isDrawDay && ActivityDataManager.Instance.IsBuyDayFinished((int)lv))
		{
			isDrawDay = true;
			if(m_configDay != null)
			{
				ShowUIInfo param = new ShowUIInfo();
				param.UIName = "UIGetReward";
				param.pSender = m_configDay.rewardList;
					
				SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI,param);
			}
		}
	}
	
	public void OnClickBuyDayGift()
	{
		// With no config the level check is skipped and the request is still sent; the same holds
		// for the super gift.
		if (m_configDay != null && !CheckVipLevel((int)m_configDay.Level))
			return;
			
		ActivityDataManager.Instance.ReqBuyVipGift(lv, (uint)DataConfigVipGift.VIP_DAY_GIFT);
	}
	
	public void OnClickBuySuperGift()
	{
		if(m_configSuper != null && !CheckVipLevel((int)m_configSuper.Level))
			return;
		
		ActivityDataManager.Instance.ReqBuyVipGift(lv, (uint)DataConfigVipGift.VIP_SUPER_GIFT);
	}
	
	/// <summary>
	/// When the user's VIP level is below vip_lv, this stores the target level on UIProfileNoble,
	/// asks for the profile UI on its VIP tab and returns false. Otherwise it returns true.
	/// </summary>
	private bool CheckVipLevel(int vip_lv)
	{
		if(DataUserManager.Singleton().GetUserInfo().VipLevel < vip_lv)
		{
			UIProfileNoble.goToVipLv = vip_lv;
			ShowUIInfo param = new ShowUIInfo();
			param.UIName = "Main_UIProfile";
			param.pSender = UIProfile.TAG_VIP;
			SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI,param);
			return false;
		}
		return true;
	}
	
	//用户信息改变
	private object OnUserChange(object pSender)
	{
		// Reuses the configs and lv from ShowInfo; only the button states and the purchase popup
		// check run again.
		ShowButton();
		return null;
	}
}
