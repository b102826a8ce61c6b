/*
 * Panel for three purchasable VIP cards: a 30-day card, a permanent card and a top-tier card,
 * priced from act_config.Goods entries 0, 1 and 2. The player's vip_card_lv (2 for 30-day, 1 for
 * permanent, 3 for top-tier, anything else for none) decides each button's label and gray state.
 * Click handlers either request the card reward or start a payment. While enabled, the panel
 * listens for server changes to the card level and reward-claimed flag, the reward reply and the
 * payment result events; waitPayCallback blocks a second payment until a payment result arrives.
 */
using UnityEngine;
using static zenvodor.protocol.ss2c;
/************************************************************
 * 作用：三色卡活动类
 *
 * 
 ***********************************************************/
public class UIActivityColorfulCard : UIActivityBase
{
	public UIButton m_btnCard30;
	public UILabel m_title30;
	public UILabel m_content30;
	
	public UIButton m_btnCardForever;
	public UILabel m_titleForever;
	public UILabel m_contentForever;
	
	
	public UIButton m_btnCardAce;
	public UILabel m_titleAce;
	public UILabel m_contentAce;
	
	public UILabel txtIntro;

	protected DataUserInfo user_info; 				//玩家数据
	/// <summary>
	/// Set after a payment starts and cleared only by OnHandlePayCallBack; while it is true, buy
	/// buttons show gray and further payment clicks only show a tip.
	/// </summary>
	private bool waitPayCallback = false; 			//支付回调
	
	protected void Awake()
	{
		// act_id must be set before Init, which reads the config by this ID.
		act_id = 3;
		Init();
        txtIntro.text = Localization.Get("UIActivity_49");
	}
	
	protected void Start()
	{
		CheckCardType();
		m_title30.text = Localization.Get("UIActivity_1");
		m_titleForever.text = Localization.Get("UIActivity_2");
		m_titleAce.text = Localization.Get("UIActivity_8");

		// Goods order matches PayCard's index: 0 for the 30-day card, 1 for permanent and 2 for
		// top-tier.
		uint shop_id = act_config.Goods[0];
		ShopConfigInfo shop_info = DataConfigShop.Singleton().getShopConfigInfo(shop_id);
		m_content30.text = string.Format(Localization.Get("UIActivity_3"), NameTool.MoneyName + shop_info.Buy_Resource_Value);
		shop_id = act_config.Goods[1];
		shop_info = DataConfigShop.Singleton().getShopConfigInfo(shop_id);
		m_contentForever.text = string.Format(Localization.Get("UIActivity_4"), NameTool.MoneyName + shop_info.Buy_Resource_Value);
		shop_id = act_config.Goods[2];
		shop_info = DataConfigShop.Singleton().getShopConfigInfo(shop_id);
		m_contentAce.text = string.Format(Localization.Get("UIActivity_7"), NameTool.MoneyName + shop_info.Buy_Resource_Value);
	}
	
	protected void OnEnable()
	{
		// Each character field change arrives on its own event ID, the base ID plus the field's
		// enum value; changes to both the card level and the claimed flag re-run CheckCardType.
		RegistEvent(GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)EChar_Filed.vip_card_lv,new RegistFunction(OnUserChange));
		RegistEvent(GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)EChar_Filed.has_rec_vip_card_reward,new RegistFunction(OnUserChange));
		RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_VIP_CARD_REWARD, new RegistFunction(OnHandleVipCardReward));
		RegistEvent(GameEvent.SysEvent.ACT_CARD_PAY_NOT_FINISHED, new RegistFunction(OnHandlePayCallBack));
		RegistEvent(GameEvent.SysEvent.kMSGIDX_REQ_PAY_SUCCESS, new RegistFunction(OnHandlePayCallBack));
	}
	
	protected void OnDisable()
	{
		// Mirrors OnEnable so a disabled panel stops reacting to these events.
		UnRegistEvent(GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)EChar_Filed.vip_card_lv,new RegistFunction(OnUserChange));
		UnRegistEvent(GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)EChar_Filed.has_rec_vip_card_reward,new RegistFunction(OnUserChange));
		UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_VIP_CARD_REWARD, new RegistFunction(OnHandleVipCardReward));
		UnRegistEvent(GameEvent.SysEvent.ACT_CARD_PAY_NOT_FINISHED, new RegistFunction(OnHandlePayCallBack));
		UnRegistEvent(GameEvent.SysEvent.kMSGIDX_REQ_PAY_SUCCESS, new RegistFunction(OnHandlePayCallBack));
	}

	protected void CheckCardType()
	{
		user_info = DataUserManager.Singleton().GetUserInfo();
		// Unknown levels, including 0, fall to the no-card view.
		switch(user_info.vip_card_lv)
		{
		case 2:		// 月卡
			{
				ShowCard30();
				break;
			}
		case 1:		// 永久卡
			{
				ShowCardForever();
				break;
			}
		case 3:		// 至尊卡
			{
				ShowCardAce();
				break;
			}
		default:
			{
				ShowNotCard();
				break;
			}
		}
	}

	protected void ShowNotCard()
	{
		if(m_btnCard30 != null)
		{
			m_btnCard30.GetComponentInChildren<UILabel>().text = Localization.Get("UIActivity_9");
			// Gray only while a payment is pending.
			m_btnCard30.GetComponent<UISprite>().SetIsGray(waitPayCallback);
		}
		if(m_btnCardForever != null)
		{
			m_btnCardForever.GetComponentInChildren<UILabel>().text = Localization.Get("UIActivity_9");
			m_btnCardForever.GetComponent<UISprite>().SetIsGray(waitPayCallback);
		}
		if(m_btnCardAce != null)
		{
			m_btnCardAce.GetComponentInChildren<UILabel>().text = Localization.Get("UIActivity_9");
			m_btnCardAce.GetComponent<UISprite>().SetIsGray(waitPayCallback);
		}
	}

	private void ShowCard30()
	{
		if(m_btnCard30 != null)
		{
			m_btnCard30.GetComponent<UISprite>().SetIsGray(waitPayCallback);
		}
		//未领取月卡奖励
		if(!user_info.has_rec_vip_card_reward)
		{
			m_btnCard30.GetComponentInChildren<UILabel>().text = Localization.Get(Localization.Get("UIActivity_10"));
			m_btnCard30.GetComponent<UISprite>().SetIsGray(false);
		}
		else
		{
			m_btnCard30.GetComponentInChildren<UILabel>().text = Localization.Get("UIActivity_11");
			m_btnCard30.GetComponent<UISprite>().SetIsGray(true);
		}
		//购买永久卡
		if(m_btnCardForever != null)
		{
			m_btnCardForever.GetComponentInChildren<UILabel>().text = Localization.Get("UIActivity_12");
		}
		if(m_btnCardAce != null)
		{
			m_btnCardAce.GetComponentInChildren<UILabel>().text = Localization.Get("UIActivity_13");
		}
	}

	private void ShowCardForever()
	{
		if(m_btnCard30 != null)
		{
			// A permanent card holder cannot buy the 30-day card, so its button stays gray.
			m_btnCard30.GetComponent<UISprite>().SetIsGray(true);
			m_btnCard30.GetComponentInChildren<UILabel>().text = Localization.Get("UIActivity_14");
		}
		if(m_btnCardAce != null)
		{
			m_btnCardAce.GetComponent<UISprite>().SetIsGray(waitPayCallback);
			m_btnCardAce.GetComponentInChildren<UILabel>().text = Localization.Get("UIActivity_13");
		}
		
		if(!user_info.has_rec_vip_card_reward)
		{
			m_btnCardForever.GetComponentInChildren<UILabel>().text = Localization.Get("UIActivity_10");
			m_btnCardForever.GetComponent<UISprite>().SetIsGray(false);
		}
		else
		{
			m_btnCardForever.GetComponentInChildren<UILabel>().text = Localization.Get("UIActivity_11");
			m_btnCardForever.GetComponent<UISprite>().SetIsGray(true);
		}
	}
	
	private void ShowCardAce()
	{
		// Top-tier holders have both other cards grayed with the same label.
		if(m_btnCard30 != null)
		{
			m_btnCard30.GetComponent<UISprite>().SetIsGray(true);
			m_btnCard30.GetComponentInChildren<UILabel>().text = Localization.Get("UIActivity_15");
		}
		if(m_btnCardForever != null)
		{
			m_btnCardForever.GetComponent<UISprite>().SetIsGray(true);
			m_btnCardForever.GetComponentInChildren<UILabel>().text = Localization.Get("UIActivity_15");
		}
		
		if(!user_info.has_rec_vip_card_reward)
		{
			m_btnCardAce.GetComponentInChildren<UILabel>().text = Localization.Get("UIActivity_10");
			m_btnCardAce.GetComponent<UISprite>().SetIsGray(false);
		}
		else
		{
			m_btnCardAce.GetComponentInChildren<UILabel>().text = Localization.Get("UIActivity_11");
			m_btnCardAce.GetComponent<UISprite>().SetIsGray(true);
		}
	}
	
	public void OnClickCard30()
	{
		user_info = DataUserManager.Singleton().GetUserInfo();
		switch(user_info.vip_card_lv)
		{
		// Levels 1 and 3 make the click do nothing.
		case 1:
		case 3:
			{
				break;
			}
		case 2:
			{
				if(!user_info.has_rec_vip_card_reward)
				{
					GoDrawAward();
				}
				break;
			}
		default:
			{
				Pay30Card();
				break;
			}
		}
	}
	
	public void OnClickCardForever()
	{
		user_info = DataUserManager.Singleton().GetUserInfo();
		switch(user_info.vip_card_lv)
		{
		case 1:
			{
				if(!user_info.has_rec_vip_card_reward)
				{
					GoDrawAward();
				}
				break;
			}
		case 3:
			{
				break;
			}
		// Levels 0 and 2 both reach the payment path, so a 30-day holder can buy the permanent
		// card.
		default:
			{
				PayForeverCard();
				break;
			}
		}
	}
	
	public void OnClickCardAce()
	{
		user_info = DataUserManager.Singleton().GetUserInfo();
		switch(user_info.vip_card_lv)
		{
		case 3:
			{
				if(!user_info.has_rec_vip_card_reward)
				{
					GoDrawAward();
				}
				break;
			}
		// Any level other than 3 goes to payment for the top-tier card.
		default:
			{
				PayAceCard();
				break;
			}
		}
	}
	
	private void Pay30Card()
	{
		if(waitPayCallback)
		{
			string desc = Localization.Get("UIActivity_16");
			TipManager.Instance.ShowTip(desc);
			return;
		}
		// 0, 1 and 2 index act_config.Goods for the three cards.
		PayCard(0);
		// The flag is set after PayCard returns, and only a payment result event clears it.
		waitPayCallback = true;
		m_btnCard30.GetComponent<UISprite>().SetIsGray(true);
	}
	
	private void PayForeverCard()
	{
		if(waitPayCallback)
		{
			string desc = Localization.Get("UIActivity_16");
			TipManager.Instance.ShowTip(desc);
			return;
		}
		PayCard(1);
		waitPayCallback = true;
		m_btnCardForever.GetComponent<UISprite>().SetIsGray(true);
	}
	
	private void PayAceCard()
	{
		if(waitPayCallback)
		{
			string desc = Localization.Get("UIActivity_16");
			TipManager.Instance.ShowTip(desc);
			return;
		}
		PayCard(2);
		waitPayCallback = true;
		m_btnCardAce.GetComponent<UISprite>().SetIsGray(true);
	}
		
	private void GoDrawAward()
	{
		ActivityDataManager.Instance.ReqReceiveVipCardReward();
	}

	private void PayCard(int id)
	{
		// Refuses the payment if the activity config is missing or the activity has expired.
		if(!CheckActivity())
		{
			return;
		}
		
		uint shop_id = act_config.Goods[id];
		ShopConfigInfo shop_info = DataConfigShop.Singleton().getShopConfigInfo(shop_id);
		if(shop_info == null)
		{
			LogManager.LogError("读取shop配置信息出错,ID = " + shop_id);
			return;
		}
		PayDataManager.Instance.Pay(shop_id);
	}

	private object OnUserChange(object pSender)
	{
		CheckCardType();
		return null;
	}
	
	private object OnHandleVipCardReward(object pSender)
	{
		RepVipCardReward msg = (RepVipCardReward)pSender;
		// Only logs on success; the button update comes from the field-change events for the card
		// level and claimed flag.
		if(msg != null && msg.result == 1)
		{
			LogManager.Log("月卡奖励领取成功");
		}
		
		return null;
	}
	
	private object OnHandlePayCallBack(object pSender)
	{
		// Runs for both finished and unfinished payments; it ungrays all three buttons without
		// re-running CheckCardType, so the labels stay as they were until a field change arrives.
		waitPayCallback = false;
		if(m_btnCard30 != null)
		{
			m_btnCard30.GetComponent<UISprite>().SetIsGray(false);
		}
		if(m_btnCardForever != null)
		{
			m_btnCardForever.GetComponent<UISprite>().SetIsGray(false);
		}
		if(m_btnCardAce != null)
		{
			m_btnCardAce.GetComponent<UISprite>().SetIsGray(false);
		}
		return null;
	}
}
