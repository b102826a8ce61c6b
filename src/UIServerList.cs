using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Server list shown by the login screens after the portal's list arrives
/// (EVENT_WEB_RECEIVE_SERVER_LIST). It names the servers of DataUserServerInfo; the enter button
/// takes the recommended server, else the first listed one. A server the list gives an address for
/// is connected to at once; otherwise the portal is asked for the address
/// (EVENT_WEB_REQUEST_SERVER_SELECT), and the login screen connects on its answer.
/// </summary>
public class UIServerList : UIBase
{
    public UILabel m_ServerName;

    void Awake()
    {
        InitButtonMessage(this.transform);
    }

    void OnEnable()
    {
        RegistFunctionWithButtonID("UIServerList_Enter", new RegistFunction(this.OnClickEnter));
    }

    void OnDisable()
    {
        UnRegistFunctionWithButtonID("UIServerList_Enter", new RegistFunction(this.OnClickEnter));
    }

    public override void ShowUI(object pSender)
    {
        base.ShowUI(pSender);

        DataServerNodeInfo pServerNode = GetChosenServer();
        m_ServerName.text = pServerNode != null ? pServerNode.ServerName : string.Empty;
    }

    private DataServerNodeInfo GetChosenServer()
    {
        DataServerNodeInfo pServerNode = DataUserServerInfo.Singleton().GetRecommendServer();
        if (pServerNode == null)
        {
            List<DataServerNodeInfo> m_Node = DataUserServerInfo.Singleton().GetServerNodeListWithPageIndex(0);
            if (m_Node != null && m_Node.Count > 0)
            {
                pServerNode = m_Node[0];
            }
        }
        return pServerNode;
    }

    private object OnClickEnter(object pSender)
    {
        DataServerNodeInfo pServerNode = GetChosenServer();
        if (pServerNode == null || !DataUserServerInfo.Singleton().IsCanEnter(true, pServerNode.IsFull, pServerNode.AlreadyLogin, pServerNode.ServerState, pServerNode.Msg))
        {
            return null;
        }

        GlobalCacheValueManager.serverRealmID = pServerNode.ServerID.Count > 0 ? pServerNode.ServerID[0] : 0;
        base.SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, base.name);
        if (string.IsNullOrEmpty(pServerNode.ServerIP))
        {
            base.SendEvent(GameEvent.WebEvent.EVENT_WEB_REQUEST_SERVER_SELECT, GlobalCacheValueManager.serverRealmID);
        }
        else
        {
            GlobalCacheValueManager.ip = pServerNode.ServerIP;
            GlobalCacheValueManager.port = uint.Parse(pServerNode.ServerPort);
            base.SendEvent(GameEvent.WebEvent.EVENT_WEB_REQUEST_CONNECT, new string[] { GlobalCacheValueManager.ip, GlobalCacheValueManager.port.ToString() });
        }
        return null;
    }
}
