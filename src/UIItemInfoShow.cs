/*
 * Shows a popup with an item's title, name, description and icon, filled from whichever of four
 * payload kinds ShowUI receives: an owned inventory item, an item config, a reward element or a
 * rune. Only the owned-item path sets up the sell and upgrade buttons from item data. The other
 * three paths then call ChangePos, which leaves one centered ITEM_22 button and hides the upgrade
 * button and the price area. m_info stays set after display so that OnSellClick and OnDemolition
 * act on the same item, and both close the popup through OnExit.
 */
using System.Security.Cryptography;
using UnityEngine;
using zenvodor.protocol;
using static zenvodor.protocol.ss2c;
using static zenvodor.protocol.c2ss;
using LitJson;

public class UIItemInfoShow : UIBase {
	//UI组件
	public UILabel m_txt_title;
	public UILabel NameLabel;
	public UILabel IntroLabel;
	public UITexture ItemIcon;
	public UIButton ExitButton;
	public UILabel sellLabel;
	public UIButton sellButton;
	public UILabel okLabel;
	public UIButton OkButton;
	public GameObject m_SellObj;
	//价格
	public UILabel m_txtSellPrice;

	DataItemInfo m_info;
	ItemConfigInfo m_config;

	void Start () {

	}

	void Update () {

	}

	public override void ShowUI(object pSender) {
		base.ShowUI(pSender);
		// Clearing m_info here means that after a config, reward or rune payload, OnSellClick and
		// OnDemolition send no request and only close the box.
		m_info = null;
		if (pSender is DataItemInfo) {
			m_info = pSender as DataItemInfo;
			showInfo();
		} else if (pSender is ItemConfigInfo) {
			m_config = pSender as ItemConfigInfo;
			ShowInfo2 ();
			ChangePos ();
		} else if (pSender is RewardElemInfo) {
			RewardElemInfo info = pSender as RewardElemInfo;
			if(info != null)
			{
				RewardShowInfo currentInfo = AwardHandle.GetRewardShowInfo(info);
				ShowInfo3 (currentInfo,info.showAward);
				ChangePos ();
			}
		} else if (pSender is RuneInfo) {
			RuneInfo info = pSender as RuneInfo;
			ShowInfo4(info);
			ChangePos ();
		}
	}
	
	void showInfo() {
		if (m_info == null)
			return;

		m_txt_title.text = Localization.Get ("ITEM_8");
		// MainType 2 items get the ITEM_18 sell text. The OK button appears only when the sub-unit
		// config has a NextID above 0, and then the sell button moves left to x -220 so the two
		// buttons sit side by side.
		if (m_info.itemConfig.MainType == 2) {	//配件随机卷轴
			sellLabel.text = Localization.Get ("ITEM_18");
			SubUnitConfigInfo subUnitConfigInfo = DataConfigSubUnit.Singleton ().getSubUnitConfigInfo (m_info.itemConfig.ID);
			if (subUnitConfigInfo.NextID > 0) {
				if (subUnitConfigInfo.StarsUp_Paper_ID > 0) {
					okLabel.text = Localization.Get ("ITEM_19");
				} else {
					okLabel.text = Localization.Get ("ITEM_20");
				}

				OkButton.gameObject.SetActive(true);
				sellButton.transform.localPosition = new Vector3(-220, -368, 0);
			}else
			{
				OkButton.gameObject.SetActive(false);
				sellButton.transform.localPosition = new Vector3(0, -368, 0);
			}
			
			sellButton.gameObject.SetActive(true);
			m_SellObj.SetActive(false);	
		} else {
			// Other items: sell and price visibility follow isSell, and the
			// SetActive(m_info.isSell) below decides the sell button's final state.
			OkButton.gameObject.SetActive(false);	
			sellButton.gameObject.SetActive(true);
			sellButton.transform.localPosition = new Vector3(0, -368, 0);
			
			m_SellObj.SetActive(m_info.isSell);	
			sellButton.gameObject.SetActive(m_info.isSell);	
			
			sellLabel.text = Localization.Get ("ITEM_17");
			// Total price is sell_value times amount, followed by ITEM_21 formatted with the unit
			// price; for example, sell_value 50 and amount 3 give "150" plus the unit text for 50.
			m_txtSellPrice.text =   (m_info.itemConfig.sell_value * m_info.elem.amount).ToString() + string.Format( Localization.Get ("ITEM_21"),m_info.itemConfig.sell_value);	
		}
		
		//是否有涂装

		if(ItemDataManager.Instance.IsHasPaint(m_info))
		{
			// Painted items replace the config intro with ITEM_16 formatted with the colored name.
			IntroLabel.text = string.Format(Localization.Get ("ITEM_16"),m_info.itemConfig.colorName);
		}else
		{
			IntroLabel.text = m_info.itemConfig.Intro;
		}

		NameLabel.text = m_info.itemConfig.colorName;
		ItemIcon.mainTexture = m_info.itemConfig.mainTexture;
		ItemIcon.MakePixelPerfect ();
	}

	void ShowInfo2()
	{
		if (m_config == null)
			return;
		
		m_txt_title.text = Localization.Get ("ITEM_8");
		IntroLabel.text = m_config.Intro;
		NameLabel.text = m_config.colorName;
		ItemIcon.mainTexture = m_config.mainTexture;
		ItemIcon.MakePixelPerfect ();
	}

	void ShowInfo3(RewardShowInfo elem_info,bool showAward)
	{
		if (elem_info == null)
			return;
		
		// Title is ITEM_9 when the reward asks for showAward, otherwise the same ITEM_8 used for
		// owned items.
		m_txt_title.text = showAward?Localization.Get ("ITEM_9"):Localization.Get ("ITEM_8");
		IntroLabel.text = elem_info.intro;
		NameLabel.text = elem_info.Name;
		ItemIcon.mainTexture = elem_info.texture;
		ItemIcon.MakePixelPerfect ();
	}

	void ShowInfo4(RuneInfo info)
	{
		if (info == null)
			return;
		
		m_txt_title.text = Localization.Get ("ITEM_9");
		IntroLabel.text = info.config.Intro;
		NameLabel.text = info.Name;
		// Rune icons are loaded by ResourcesManager from info.Icon instead of being read from a
		// config texture.
		ItemIcon.mainTexture =ResourcesManager.Singleton().LoadIconItemTexture(info.Icon, true);
		ItemIcon.MakePixelPerfect ();
	}

	/// <summary>
	/// Resets the button area for read-only payloads: the single sell button is relabelled,
	/// centered at x 0 and shown, while the upgrade button and price object are hidden.
	/// </summary>
	void ChangePos()
	{
		sellLabel.text = Localization.Get ("ITEM_22");
		sellButton.gameObject.SetActive(true);
		OkButton.gameObject.SetActive(false);
		m_SellObj.gameObject.SetActive (false);
		sellButton.transform.localPosition = new Vector3(0, -368, 0);
	}
	public void OnExit() {
		SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UIItemInfoBox");
	}

	public void OnSellClick() {
		// MainType 2 items are separated instead of sold. The popup closes in every case,
		// including when m_info is null.
		if (m_info != null) {
			if (m_info.itemConfig.MainType == 2) {		//配件随机卷轴
				ItemDataManager.Instance.ReqItemSeparate(m_info);
			} else {
				ItemDataManager.Instance.ReqSellItem (m_info);
			}
		}
		OnExit();
	}

	/// <summary>
	/// 随机卷轴升级
	/// </summary>
	public void OnDemolition()
	{
		// Opens UIPartUpGrade2 with the item wrapped in PartScreenParamInfo, but only for MainType
		// 2 items that have a sub-unit config; this box then closes whether or not the upgrade
		// screen was requested.
		if (m_info != null) {
			if (m_info.itemConfig.MainType == 2) {
				SubUnitConfigInfo subUnitConfigInfo = DataConfigSubUnit.Singleton().getSubUnitConfigInfo(m_info.itemConfig.ID);
				
				if(subUnitConfigInfo != null)
				{
					PartScreenParamInfo partInfo = new PartScreenParamInfo();
					partInfo.subItemInfo = m_info;
					
					ShowUIInfo info = new ShowUIInfo();
					info.UIName = "UIPartUpGrade2";
					info.pSender = partInfo;
					
					SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, info);
				}
			}
		}
		
		OnExit();
	}
}
