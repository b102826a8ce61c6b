/*
 * Second variant of the card panel, for activity 18, with only the 30-day and permanent cards. It
 * keeps the base click, payment and event logic but declares its own Awake and Start to set its ID
 * and skip the top-tier labels. Its Start leaves a content label unchanged when that card's shop
 * config is missing.
 */
using UnityEngine;
using static zenvodor.protocol.ss2c;
/************************************************************
 * 作用：三色卡活动类2
 *
 * 
 ***********************************************************/
public class UIActivityColorfulCard2 : UIActivityColorfulCard 
{
	private void Awake()
	{
		act_id = 18;
		Init();
        txtIntro.text = Localization.Get("UIActivity_49");
	}
	
	private void Start()
	{
		CheckCardType();
		m_title30.text = Localization.Get("UIActivity_1");
		m_titleForever.text = Localization.Get("UIActivity_2");

		uint shop_id = act_config.Goods[0];
		ShopConfigInfo shop_info = DataConfigShop.Singleton().getShopConfigInfo(shop_id);
		if(shop_info != null)
		{
			m_content30.text = string.Format(Localization.Get("UIActivity_3"), NameTool.MoneyName + shop_info.Buy_Resource_Value);
		}
		shop_id = act_config.Goods[1];
		shop_info = DataConfigShop.Singleton().getShopConfigInfo(shop_id);
		if(shop_info != null)
		{
			m_contentForever.text = string.Format(Localization.Get("UIActivity_4"), NameTool.MoneyName + shop_info.Buy_Resource_Value);
		}
	}
	
	private void OnEnable()
	{
		// Forwarded so the base class still registers its events.
		base.OnEnable();
	}
	
	private void OnDisable()
	{
		base.OnDisable();
	}
}
