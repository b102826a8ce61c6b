/*
 * A Unity controller that turns a Tencent payment result into follow-up actions. Awake stores the
 * instance for Singleton. OnHandleTencetRepPay takes a TencentPayResult. When a relogin is needed,
 * it drops the current charge record and asks the player to authorise again. Otherwise a success
 * is reported to the server through IxvoNoThirdParty, and every other result drops the record and
 * shows a tip.
 */
using UnityEngine;
using System.Security.Cryptography;

public class TencentPayMgr : Controller
{
	/// <summary>
	/// Public and set only in Awake, so Singleton returns null before then, or whatever value other
	/// code has assigned.
	/// </summary>
	public static TencentPayMgr m_Instance;
	

	public TencentPayMgr()
	{
	}

	public static TencentPayMgr Singleton()
	{
		return m_Instance;
	}

	void Awake()
	{
		m_Instance = this;
	}

	void OnEnable()
	{
	}
	
	void OnDisable()
	{
	}

	object OnHandleTencetRepPay (object arg)
	{
		TencentPayResult wxPayResult = arg as TencentPayResult;
		// On the relogin path, BUY_RMB_END is not sent; the purchase only continues if the player
		// picks the submit button.
		if (wxPayResult.m_NeedReLogin)
        {
			ShopDataManager.removeCurChargeBillRacord ();
			base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("TENCENT_6"), new string[]{Localization.Get("UITIP_SUBMIT"), Localization.Get("UITIP_CANCEL")}, null, new UITipShowInfo.TipButtonClickCallBack(OnTipClickAuth), null, true, true));
		} else
        {			
			switch (wxPayResult.m_PayResult)
            {
			case PayResult.PAYRESULT_SUCC:
				{
					// Success is the only outcome that keeps the current charge record; the save
					// number is passed on with false.
					IxvoNoThirdParty.Singleton ().ReqTencentPayNoticeServer (wxPayResult.m_SaveNum, false);
				}
				break;
			case PayResult.PAYRESULT_CANCEL:
				{
					ShopDataManager.removeCurChargeBillRacord ();
					base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("TENCENT_8"), new string[]{ Localization.Get("UITIP_OK")}, null, null, null, true, true));
				}
				break;
			case PayResult.PAYRESULT_PARAMERROR:
				{
					ShopDataManager.removeCurChargeBillRacord ();
					base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("TENCENT_9"), new string[]{ Localization.Get("UITIP_OK")}, null, null, null, true, true));
				}
				break;
			case PayResult.PAYRESULT_ERROR:
				{
					ShopDataManager.removeCurChargeBillRacord();
					base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("TENCENT_10"), new string[]{Localization.Get("UITIP_OK")}, null, null, null, true, true));
				}
				break;
			// Unknown results are handled exactly like PAYRESULT_ERROR and show the same
			// TENCENT_10 tip.
			default:
				{
					ShopDataManager.removeCurChargeBillRacord();
                    base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("TENCENT_10"), new string[]{Localization.Get("UITIP_OK")}, null, null, null, true, true));
				}
				break;
			}
			
			// Sent after every non-relogin outcome, including success.
			base.SendEvent (GameEvent.EventShop.BUY_RMB_END);
		}
        return null;
	}


	/// <summary>
	/// Index 0 is the UITIP_SUBMIT button and asks for a login with locally stored info; cancel
	/// does nothing.
	/// </summary>
	void OnTipClickAuth (int vIndex, object vUserInfo)
	{
		if( vIndex == 0)
		{
			base.SendEvent (GameEvent.EventTencent.Event_Tencent_REQ_LOGIN_WITH_LOCAL_INFO);
        }
	}
}
