/*
 * Talks to a platform web portal over JSON: it builds signed URLs for the server-list and
 * server-select requests and parses the JSON replies for login, server list, server select and
 * bill payment. Each reply handler first hides the transparent loading overlay. It shows a tip
 * dialog on a transport error, an empty reply or a nonzero "error" field. A successful login
 * stores the user fields in GlobalCacheValueManager and moves on to the server list. That list
 * feeds DataUserServerInfo, and a select stores the connection fields before raising its receive
 * event.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class PlatformsJsonPortalBase : PlatformsPortalBase
{
	private static Dictionary<string, int> jz = null;
	public PlatformsJsonPortalBase () {}
	
	protected override void OnEnable()
	{
		base.OnEnable ();
		// Paired with the UnRegistEvent in OnDisable, so OnHandleSelectServer is subscribed only
		// while the component is enabled.
		RegistEvent(GameEvent.WebEvent.EVENT_WEB_REQUEST_SERVER_SELECT, OnHandleSelectServer);
	}
	
	protected override void OnDisable()
	{
		base.OnDisable ();
		UnRegistEvent(GameEvent.WebEvent.EVENT_WEB_REQUEST_SERVER_SELECT, OnHandleSelectServer);
	}
	
	protected override string GetServerListURL()
	{
		string key = "YOUR_PLATFORM_PRIVATE_KEY";
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add ("action", "server.serverList");
		dic.Add ("open_id", GlobalCacheValueManager.userId);
		dic.Add ("time", IxvoNo_Base.GetTimeStamp ());

		// The signature covers every dictionary entry, and the same values are repeated in the
		// query string so the portal can check them against sign.
		string auth = GetLoginAuth (dic, key);
		string url = string.Format ("{0}/?action={1}&open_id={2}&time={3}&sign={4}", mURL, dic["action"], dic["open_id"], dic["time"], auth);
		
		return url;
	}
	
	protected override string GetServerSelectURL(object args)
	{
		string key = "YOUR_PLATFORM_PRIVATE_KEY";
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add ("action", "server.select");
		dic.Add ("open_id", GlobalCacheValueManager.userId);
		// args must be non-null; ToString on a null args throws before any URL is built.
		dic.Add ("server_id", args.ToString());
		dic.Add ("ret_list", "0");
		dic.Add ("time", IxvoNo_Base.GetTimeStamp ());
		
		string auth = GetLoginAuth (dic, key);
		// The query order differs from insertion order (time before ret_list), but the signature
		// is computed from the dictionary, not from this string.
		string url = string.Format ("{0}/?action={1}&open_id={2}&server_id={3}&time={4}&ret_list={5}&sign={6}", mURL, dic["action"], dic["open_id"], dic["server_id"], dic["time"], dic["ret_list"], auth);
		
		return url;
	}
	
	protected override void LoginGame(string url, string error, string reply, object userData)
	{
		SendEvent (GameEvent.UIEvent.EVENT_UI_HIDE_LOADING_TRANSPARENT);
		if (error != null) 
		{
			LogManager.Log ("LoginGame error:" + error);
			SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo (Localization.Get ("UITIP_HINT"), error, new string[]{Localization.Get("UITIP_OK")}));
		}
		else
		{			
			if(reply == string.Empty)
			{
				SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo (Localization.Get ("UITIP_HINT"), Localization.Get ("PPHelper_2"), new string[]{Localization.Get("UITIP_OK")}));
				return;
			}
			LogManager.Log("LoginGame reply=" + reply);

			JsonData jd = JsonMapper.ToObject<JsonData>(reply);
			// A reply that parses but has no "error" key falls through silently: no tip, no user
			// update, no server-list request.
			if(jd != null && ((IDictionary)jd).Contains("error"))
			{
				if(jd["error"].ToString() != "0")
				{
					// For example msg "bad sign" with error 3 gives the tip "bad sign(3)".
					string tip = jd["msg"].ToString() + "(" + jd["error"].ToString() + ")";
					SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo (Localization.Get ("UITIP_HINT"), tip, new string[]{Localization.Get("UITIP_OK")}));
					return;
				}
				else
				{
					GlobalCacheValueManager.userId = jd["open_id"].ToString();
					// The bill request (GetPayURL, GetPayAuth) is signed with these, as the XML
					// portal's state hands them out.
					GlobalCacheValueManager.gameCheck = jd["gamecheck"].ToString();
					GlobalCacheValueManager.userName = jd["user_name"].ToString();
					// int.Parse throws on a non-numeric open_id, leaving userId, gameCheck and
					// userName already updated and the server list not requested.
					GlobalCacheValueManager.openid = int.Parse(jd["open_id"].ToString());
					// Runs only after userId has been overwritten, since GetServerListURL signs
					// with GlobalCacheValueManager.userId.
					OnHandleGetServerList(null);
				}
			}
		}
	}
	
	protected override void HandleServerList(string url, string error, string reply, object userData)
	{
		SendEvent (GameEvent.UIEvent.EVENT_UI_HIDE_LOADING_TRANSPARENT);
		if (error != null) 
		{
			LogManager.Log ("HandleServerList error:" + error);
			SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo (Localization.Get ("UITIP_HINT"), error, new string[]{Localization.Get("UITIP_OK")}));
		}
		else
		{			
			if(reply == string.Empty)
			{
				SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo (Localization.Get ("UITIP_HINT"), Localization.Get ("PPHelper_2"), new string[]{Localization.Get("UITIP_OK")}));
				return;
			}
			LogManager.Log("HandleServerList reply=" + reply);
			
			JsonData jd = JsonMapper.ToObject<JsonData>(reply);
			// Unlike the login and select handlers, a reply without "error" returns here before
			// EVENT_WEB_RECEIVE_SERVER_LIST is raised.
			if(jd == null || !((IDictionary)jd).Contains("error"))
				return;

			if(jd["error"].ToString() != "0")
			{
				string tip = jd["msg"].ToString() + "(" + jd["error"].ToString() + ")";
				SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo (Localization.Get ("UITIP_HINT"), tip, new string[]{Localization.Get("UITIP_OK")}));
				return;
			}
			
			// With error "0" but no "list" key, the server info is left untouched yet the receive
			// event below is still sent.
			if(((IDictionary)jd).Contains("list"))
			{
				// The "list" node is serialised back to JSON so LitJson can map it onto typed
				// ServerResultData objects.
				List<ServerResultData> slist = JsonMapper.ToObject<List<ServerResultData>>(jd["list"].ToJson());
				List<DataServerNodeInfo> list = new List<DataServerNodeInfo>();
				foreach(ServerResultData data in slist)
				{
					// Entries whose status is "0" are dropped; any other status string, such as
					// "1", is kept.
					if(data.status != "0")
						list.Add(new DataServerNodeInfo(data));
				}
				DataUserServerInfo.Singleton().InitServerInfo (0, list);
			}

			SendEvent (GameEvent.WebEvent.EVENT_WEB_RECEIVE_SERVER_LIST);
		}
	}

	protected override void HandleServerSelect(string url, string error, string reply, object userData)
	{
		SendEvent (GameEvent.UIEvent.EVENT_UI_HIDE_LOADING_TRANSPARENT);
		if (error != null)
		{
			LogManager.Log ("HandleServerSelect error:" + error);
			SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo (Localization.Get ("UITIP_HINT"), error, new string[]{Localization.Get("UITIP_OK")}));
		}
		else
		{
			if(reply == string.Empty)
			{
				SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo (Localization.Get ("UITIP_HINT"), Localization.Get ("PPHelper_2"), new string[]{Localization.Get("UITIP_OK")}));
				return;
			}
			LogManager.Log("HandleServerSelect reply received");
			
			JsonData jd = JsonMapper.ToObject<JsonData>(reply);
			if(jd != null && ((IDictionary)jd).Contains("error"))
			{
				if(jd["error"].ToString() != "0")
				{
					string tip = jd["msg"].ToString() + "(" + jd["error"].ToString() + ")";
					SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo (Localization.Get ("UITIP_HINT"), tip, new string[]{Localization.Get("UITIP_OK")}));
					return;
				}
				else
				{
					GlobalCacheValueManager.ip = jd["server_host"].ToString();
					// The port is read from the "server_post" key; uint.Parse throws on a negative
					// or non-numeric value, before token is stored.
					GlobalCacheValueManager.port = uint.Parse(jd["server_post"].ToString());
					GlobalCacheValueManager.serverRealmID = uint.Parse(jd["server_id"].ToString());
					GlobalCacheValueManager.token = jd["token"].ToString();
					// Raised only after ip, port, realm and token are all set, so listeners can
					// connect straight away.
					SendEvent (GameEvent.WebEvent.EVENT_WEB_RECEIVE_SERVER_SELECT);
				}
			}
		}
	}
	
	protected virtual void PayBillToJason(string url, Dictionary<string, string> data, string error, string reply, object userData)
	{
		// The stored receipt is cleared before the reply is examined, so it is gone whether the
		// bill succeeded or failed.
		PlayerPrefs.SetString("AppStoreTransactionReceipt", string.Empty);
		SendEvent (GameEvent.UIEvent.EVENT_UI_HIDE_LOADING_TRANSPARENT, -1f);

		// A transport error and an empty reply are both handled here, each ending with a tip and
		// no analytics.
		if (error != null|| reply == string.Empty)
		{
			LogManager.Log ("PayBillToJason error:" + error);
			SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo (Localization.Get ("UITIP_HINT"), error, new string[]{Localization.Get("UITIP_OK")}));
			return;
		}
	
		LogManager.Log("PayBillToJason reply=" + reply);
		JsonData jd = JsonMapper.ToObject<JsonData>(reply);
		if(jd != null && ((IDictionary)jd).Contains("error"))
		{
			if(jd["error"].ToString() != "0")
			{
				// The tip defaults to the raw code; only 402, 501, 502 and 503 get localized text,
				// so for example "404" is shown as "404".
				string tip = jd["error"].ToString();
				switch(jd["error"].ToString())
				{
				case "402":
					tip = Localization.Get("PortalError_402");
					break;
				case "501":
					tip = Localization.Get ("PortalError_501");
					break;
				case "502":
					tip = Localization.Get ("PortalError_502");
					break;
				case "503":
					tip = Localization.Get ("PortalError_503");
					break;
				}
				SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo (Localization.Get ("UITIP_HINT"), tip, new string[]{Localization.Get("UITIP_OK")}));
				return;
			}
			else
			{
				// Looks up the purchased product by currProductID so its Buy_Resource_Value can be
				// reported to the analytics calls below.
				ShopConfigInfo info = DataConfigShop.Singleton().getShopConfigInfo(currProductID);
				// PriceLocale 1 gives "HKD"; any other value gives "TWD".
				string currency = MycardUtil.PriceLocale == 1 ? "HKD" : "TWD";
				// The int cast truncates any fractional value for this call, while the next two
				// receive the value as a string and as a float.
				IOSHongKongUtil.IOSFacebookSendPurchase(currency, (int)info.Buy_Resource_Value);
				IOSHongKongUtil.IOSAppsFlyerTrackInAppContent(currency, info.Buy_Resource_Value.ToString());
				SDKGoogleHKManager.Singleton().LogPurchase(currency, (float)info.Buy_Resource_Value);
                // The success tip is shown only after the three purchase reports have been sent.
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("Belravel_1"), new string[] { Localization.Get("UITIP_OK") }));
			}
		}
	}
}
