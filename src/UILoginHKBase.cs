/*
 * Intermediate base for the HK-named login screens that adds a server-select step. With
 * auto-login, the server-list reply sends a select request with argument 0 instead of connecting.
 * The select reply then checks the realm cached in GlobalCacheValueManager and either connects or
 * opens UIServerList. ShowUI also copies the SDK currency code into MycardUtil.PriceLocale.
 */
using UnityEngine;

using static zenvodor.protocol.c2ss;
using zenvodor.protocol.fep2c;
using static zenvodor.protocol.ss2c;
using zenvodor.protocol.login;

public class UILoginHKBase : UILoginBase
{
    #region Enable && Disable...
    protected override void OnEnable()
    {
        base.OnEnable();

        // Registered only here, so the base OnHandleReceiveSelectServer path runs only for screens
        // derived from this class.
        base.RegistEvent(GameEvent.WebEvent.EVENT_WEB_RECEIVE_SERVER_SELECT, new RegistFunction(this.OnHandleReceiveSelectServer));

    }

    protected override void OnDisable()
    {
        base.OnDisable();

        base.UnRegistEvent(GameEvent.WebEvent.EVENT_WEB_RECEIVE_SERVER_SELECT, new RegistFunction(this.OnHandleReceiveSelectServer));
    }
    #endregion

    #region UILoginBase
    public override void ShowUI(object pSender)
    {
        base.ShowUI(pSender);
		MycardUtil.PriceLocale= SDKGoogleHKManager.Singleton().currency_code;
    }

    protected override object OnHandleReceiveServerList(object arg)
    {
		this.SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_SUCCESS_SDK_LOGIN);

		if (mIsAutoLogin)
		{
			this.SendEvent(GameEvent.WebEvent.EVENT_WEB_REQUEST_SERVER_SELECT, 0);
		}
		else
		{
			this.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIServerList");
		}
        return null;
    }

    /// <summary>
    /// 跨服跳转
    /// </summary>
    protected override object OnHandleReceiveSelectServer(object arg)
    {
        // Cleared before the check, so a later server list from this screen opens UIServerList
        // instead of selecting again.
        this.mIsAutoLogin = false;
        DataServerNodeInfo pServerNode = DataUserServerInfo.Singleton().GetServerNodeInfoWithID(GlobalCacheValueManager.serverRealmID);

        if (pServerNode != null && DataUserServerInfo.Singleton().IsCanEnter(false, pServerNode.IsFull, pServerNode.AlreadyLogin, pServerNode.ServerState, pServerNode.Msg))
        {
			LogManager.Log("EVENT_WEB_REQUEST_CONNECT");
			this.SendEvent(GameEvent.WebEvent.EVENT_WEB_REQUEST_CONNECT, new string[] { GlobalCacheValueManager.ip, GlobalCacheValueManager.port.ToString() });
        }
        else
        {
            this.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIServerList");
        }

        return null;
    }
    #endregion
}
