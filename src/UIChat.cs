using System.Collections.Generic;
using UnityEngine;
using zenvodor.app.chat;
using static zenvodor.protocol.ss2c;

/// <summary>
/// The chat screen (UIMainInterface's chat button): a channel tab each for the world, fleet and
/// private lists of ChatDataManager, one ChatItem line per message, refreshed on
/// EVENT_INFO_UPDATE. The input is sent to the shown channel with ChatDataManager.SendMsg once the
/// channel's cool-down (getCDByType) has passed; the face pane adds a face to the input. Voice:
/// the record button starts VoiceChatManager's recording, the stop button ends it with upload, and
/// the uploaded voice goes out as a voice line; a voice line played is fetched by VoiceRecord and
/// played by VoiceChatManager.
/// </summary>
public class UIChat : UIBase
{
    public ChatItem m_ItemPrefab;
    public UIGrid m_Grid;
    public UIInput m_Input;
    public ChatFacePane m_FacePane;
    public UILabel m_CDLabel;

    private ChatType m_ChatType = ChatType.CT_WORLD;
    private List<ChatInfo> m_Shown = new List<ChatInfo>();

    void Awake()
    {
        m_ItemPrefab.gameObject.SetActive(false);
        m_FacePane.ClickFun = OnClickFace;
    }

    void OnEnable()
    {
        RegistEvent(GameEvent.EventChat.EVENT_INFO_UPDATE, OnHandleChatInfoUpdate);
        RegistEvent(GameEvent.SysEvent.EVENT_SYS_VOICERECORD_UPLOAD_SUCCESS, OnHandleVoiceUploaded);
        RegistEvent(GameEvent.SysEvent.EVENT_SYS_VOICERECORD_DOWNLOAD_SUCCESS, OnHandleVoiceDownloaded);
    }

    void OnDisable()
    {
        UnRegistEvent(GameEvent.EventChat.EVENT_INFO_UPDATE, OnHandleChatInfoUpdate);
        UnRegistEvent(GameEvent.SysEvent.EVENT_SYS_VOICERECORD_UPLOAD_SUCCESS, OnHandleVoiceUploaded);
        UnRegistEvent(GameEvent.SysEvent.EVENT_SYS_VOICERECORD_DOWNLOAD_SUCCESS, OnHandleVoiceDownloaded);
    }

    public override void ShowUI(object pSender)
    {
        base.ShowUI(pSender);
        m_FacePane.gameObject.SetActive(false);
        ShowChannel(m_ChatType);
    }

    public void OnClickReturn()
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, GlobalConst.UIChat);
    }

    public void OnClickWorld()
    {
        ShowChannel(ChatType.CT_WORLD);
    }

    public void OnClickFleet()
    {
        ChatDataManager.Singleton().ReqGuildChatList();
        ShowChannel(ChatType.CT_GUILD);
    }

    public void OnClickPrivate()
    {
        ShowChannel(ChatType.CT_PRIVATE);
    }

    public void OnClickFaceButton()
    {
        m_FacePane.gameObject.SetActive(!m_FacePane.gameObject.activeSelf);
    }

    /// <summary>
    /// Refused while the channel cools down; SendMsg itself drops an empty line.
    /// </summary>
    public void OnClickSend()
    {
        float vCD = ChatDataManager.Singleton().getCDByType(m_ChatType);
        if (vCD > 0)
        {
            m_CDLabel.text = Mathf.CeilToInt(vCD).ToString();
            TipManager.Instance.ShowTip(Localization.Get("CHAT_1") + Mathf.CeilToInt(vCD));
            return;
        }
        ChatDataManager.Singleton().SendMsg(m_Input.value, m_ChatType);
        m_Input.value = string.Empty;
        m_FacePane.gameObject.SetActive(false);
    }

    public void OnClickRecord()
    {
        VoiceChatManager.instance().startRecordVoice();
    }

    public void OnClickStopRecord()
    {
        VoiceChatManager.instance().stopRecordVoice((int)m_ChatType, true);
    }

    /// <summary>
    /// The last voice line of the channel is fetched (VoiceRecord) and then played.
    /// </summary>
    public void OnClickPlayVoice()
    {
        for (int i = m_Shown.Count - 1; i >= 0; i--)
        {
            string vText = m_Shown[i].chat_txt;
            if (m_Shown[i].content_type == 1 && vText.Contains("|"))
            {
                VoiceChatManager.instance().stopCurPlayingVoice();
                SendEvent(GameEvent.SysEvent.EVENT_SYS_VOICERECORD_DOWNLOAD, vText.Split('|')[0]);
                return;
            }
        }
    }

    object OnClickFace(object pSender)
    {
        m_Input.value = m_Input.value + "{" + (int)pSender + "}";
        return null;
    }

    object OnHandleVoiceUploaded(object pSender)
    {
        string[] vParts = ((string)pSender).Split('|');
        ChatDataManager.Singleton().SendMsg(vParts[0] + "|" + vParts[1], (ChatType)int.Parse(vParts[2]), true);
        return null;
    }

    object OnHandleVoiceDownloaded(object pSender)
    {
        VoiceChatManager.instance().playVoiceFile(((string)pSender).Split('|')[0]);
        return null;
    }

    object OnHandleChatInfoUpdate(object pSender)
    {
        if (!IsHide)
        {
            ShowChannel(m_ChatType);
        }
        return null;
    }

    void ShowChannel(ChatType vType)
    {
        m_ChatType = vType;
        m_CDLabel.text = string.Empty;
        foreach (Transform vChild in new List<Transform>(m_Grid.GetChildList()))
        {
            vChild.parent = null;
            Destroy(vChild.gameObject);
        }
        ChatDataManager vChat = ChatDataManager.Singleton();
        m_Shown = vType == ChatType.CT_GUILD ? vChat.mGuildChatInfoList : vType == ChatType.CT_PRIVATE ? vChat.mFriendChatInfoList : vChat.mWorldChatInfoList;
        for (int i = 0; i < m_Shown.Count; i++)
        {
            ChatItem vItem = (ChatItem)GameObject.Instantiate(m_ItemPrefab);
            vItem.name = "ChatItem" + i;
            NGUITools.SetLayerWithAttach(vItem.gameObject, m_Grid.gameObject, Vector3.zero);
            vItem.gameObject.SetActive(true);
            vItem.setChatInfo(m_Shown[i]);
        }
        m_Grid.Reposition();
    }
}
