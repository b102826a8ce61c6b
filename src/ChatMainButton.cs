/*
 * Runs a notice-and-horn banner from the entries at the head of the chat manager's list. The first
 * showHornAndNotice call plays the background tween. OnBgMoveEnd then replays the label tween and,
 * 0.45 s later, fills the cell from the first entry. OnTxtMoveFinish removes the shown entry only
 * when another is waiting, and after 2 s stayEnd shows the next entry or clears isShow. The isShow
 * and isBgShow flags stop chat updates from restarting a display that is already running.
 */
using UnityEngine;
using static zenvodor.protocol.ss2c;

public class ChatMainButton : Controller
{

    public ChatItem m_cell;

    public ChatItem[] m_cellList;

    public UISprite m_labelBg;

    /// <summary>
    /// True while an entry is on display; while it is set, showHornAndNotice returns without doing
    /// anything.
    /// </summary>
    bool isShow = false;

    /// <summary>
    /// Set the first time the background tween plays and never cleared here, so every later call
    /// goes straight to OnTxtMoveFinish.
    /// </summary>
    bool isBgShow = false;

    private TweenPosition_Extern bg_tw;
    private TweenPosition_Extern label_tw;

    ChatInfo info=null;

    void Awake()
    {
        bg_tw = m_labelBg.gameObject.GetComponent<TweenPosition_Extern>();
        label_tw = m_cell.gameObject.GetComponent<TweenPosition_Extern>();
    }

    void Start()
    {
        // Both tweens start disabled, so nothing moves until showHornAndNotice or showChatInfo
        // plays them.
        this.bg_tw.enabled = false;
        this.label_tw.enabled = false;
        showHornAndNotice();
    }

    void OnEnable()
    {
        RegistEvent(GameEvent.EventChat.EVENT_INFO_UPDATE, OnHandleChatInfoUpdate);
    }

    void OnDisable()
    {
        UnRegistEvent(GameEvent.EventChat.EVENT_INFO_UPDATE, OnHandleChatInfoUpdate);
    }

    object OnHandleChatInfoUpdate(object pSender)
    {
        showHornAndNotice();
        return null;
    }

    public void showHornAndNotice(bool isInit = true)
    {
        if (ChatDataManager.Singleton().mNoticeAndHornList.Count < 1)
        {
            return;
        }
        if (isShow)
        {
            return;
        }
        if (!isBgShow)
        {
            if (bg_tw != null)
            {
                bg_tw.ResetToBeginning();
                bg_tw.PlayForward();
                bg_tw.enabled = true;
                isBgShow = true;
            }
        }
        else
        {
            isShow = true;
            OnTxtMoveFinish();
        }
    }

    public void OnBgMoveEnd()
    {
        if (isShow)
        {
            isShow = false;
        }
        else
        {
            isShow = true;
            showChatInfo();
        }
    }

    void showChatInfo()
    {
        Invoke("showChatInfoDelay", 0.45f);
        this.label_tw.enabled = false;
        label_tw.ResetToBeginning();
        this.label_tw.enabled = true;
        label_tw.PlayForward();
    }

    void showChatInfoDelay()
    {
        if (ChatDataManager.Singleton().mNoticeAndHornList.Count < 1 || (ChatDataManager.Singleton().mNoticeAndHornList[0]) == null)
        {
            closeBg();
            return;
        }

		// A single ChatInfo instance is created once and reused for every entry shown.
		if(info == null)info = new ChatInfo();
        ChatDataManager.Singleton().cloneInfoToInfo(ChatDataManager.Singleton().mNoticeAndHornList[0], info);
        m_cell.setChatInfo(info,true);
    }

    void closeBg()
    {
        isShow = false;
    }

    /// <summary>
    /// Records whether OnTxtMoveFinish removed an entry, which tells stayEnd whether to show the
    /// next one.
    /// </summary>
    bool isDelete = false;
    public void OnTxtMoveFinish()
    {
        isDelete = false;
        // Requiring Count > 1 keeps the last entry in the list; with one entry, isDelete stays
        // false and stayEnd calls closeBg.
        if (ChatDataManager.Singleton().mNoticeAndHornList.Count > 1 && ChatDataManager.Singleton().mNoticeAndHornList[0] != null)
        {
            ChatDataManager.Singleton().putChatInfoIntoPool(ChatDataManager.Singleton().mNoticeAndHornList[0]);
            ChatDataManager.Singleton().mNoticeAndHornList.RemoveAt(0);
            isDelete = true;
        }
        Invoke("stayEnd", 2f);
    }

    void stayEnd()
    {
        if (ChatDataManager.Singleton().mNoticeAndHornList.Count < 1)
        {
            closeBg();
        }
        else
        {
            if (isDelete)
            {
                showChatInfo();
            }
            else
            {
                closeBg();
            }

        }
    }


}
