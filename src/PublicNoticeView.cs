/*
 * Shows circle notices one at a time as a scrolling banner: showHornAndNotice fetches the list and
 * fades in the background, OnBgMoveEnd starts a label pass, and OnTxtMoveFinish closes the banner
 * and schedules the next pass with Invoke delays. info_index, isShow and isBgShow carry the
 * cycle's position and visibility between these delayed calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using static zenvodor.protocol.ss2c;

public class PublicNoticeView : Controller
{
    public UISprite m_labelBg;
    public UILabel m_Label;

    private bool isShow = false;
    private bool isBgShow = false;

    public TweenAlpha_Extern bg_tw;
    public TweenPosition_Extern label_tw;
    public GameObject mScollView;
    private int info_index = 0;

    List<NotifyNoticeListElem> list = new List<NotifyNoticeListElem>();

    void Awake()
    {
        bg_tw.enabled = false;
        label_tw.enabled = false;
        m_labelBg.gameObject.SetActive(false);
        mScollView.SetActive(false);
    }

    void OnEnable()
    {
        RegistEvent(GameEvent.WebEvent.kMSGIDX_DELETE_MSG, OnHandleChatInfoUpdate);
    }

    void OnDisable()
    {
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_DELETE_MSG, OnHandleChatInfoUpdate);
    }

    object OnHandleChatInfoUpdate(object pSender)
    {
        showHornAndNotice();
        return null;
    }
	
	public void showHornAndNotice()
	{
		list = NoticeDataManager.Singleton().getCircleNotice();

		// 如果没有跑马灯内容 则直接返回
		if(list.Count < 1)
		{
			return;
		}

		//如果已经在显示跑马灯， 则直接返回
		if(isShow) 
		{	
			return;
		}

		// Only the first call fades the background in; while it stays shown, later calls go
		// straight to OnBgMoveEnd.
		if(isBgShow == false)
		{
			if(bg_tw != null)
			{
				m_labelBg.gameObject.SetActive(true);
				mScollView.SetActive(true);

				bg_tw.ResetToBeginning();
				bg_tw.PlayForward();
				bg_tw.enabled = true;
				isBgShow = true;
			}
		}
		else
		{
			OnBgMoveEnd();
		}
	}
	
	public void OnBgMoveEnd()
    {
        // A call while a pass is showing only clears isShow, so it does not start a second pass.
        if (isShow)
        {
            isShow = false;
            return;
        }

        isShow = true;
        showChatInfo();
    }

    void showChatInfo()
    {
		// The label text is set 0.45 s after the scroll tween restarts, so the duration and target
		// it computes apply to this pass.
		this.Invoke("showChatInfoDelay", 0.45f);

		label_tw.enabled = false;
		label_tw.ResetToBeginning();
		label_tw.enabled = true;
		label_tw.PlayForward();
    }

	void showChatInfoDelay()
	{
		//all message
		list = NoticeDataManager.Singleton().getCircleNotice();

		LogManager.Log("Circle Notice List:" + list.Count);

		// 如果没有跑马灯内容 则直接关闭循环
		if(list.Count < 1)
		{
			closeBg();
			return;
		}

		// 如果已经到末尾则重新获取数据，75秒后起跑
		if(info_index >= list.Count)
		{
			// Past the end, the index rewinds and the cycle retries after 75 s.
			info_index = 0;
			this.Invoke("showHornAndNotice", 75f);
			return;
		}

		NotifyNoticeListElem info = list[info_index];

		ChatInfo info2 = new ChatInfo();

		string chat_str = info.data.context_str;
		
		info2.chat_type = zenvodor.app.chat.ChatType.CT_HORN;
		info2.chat_txt = chat_str;
		info2.sender_idx = 0;
		info2.sender_name = string.Empty;

		LogManager.Log("string length = " + chat_str.Length + " string = " + info2.chat_txt);

		// A 10-character notice starts at -900 - 14*60 = -1740, so it scrolls for (1000 + 1740) /
		// 250 = 10.96 s.
		float startPosition = -900 - (info2.chat_txt.Length + 4)*60;

        //截断的为每秒250像素，从1000开始
        label_tw.duration = (1000 - startPosition) / 250;
        label_tw.to = new Vector3(startPosition, 0, 0);

        if (info2 != null)
        {
            m_Label.text = string.Format(Localization.Get("PublicNoticeView1", true), info2.chat_txt);
        }
	}

	void closeBg()
	{
		m_labelBg.gameObject.SetActive(false);
		mScollView.SetActive(false);
		isShow = false;
		isBgShow = false;
	}
	
	public void OnTxtMoveFinish()
	{
		this.Invoke("stayEnd", 2.0f);
	}

    void stayEnd()
    {
		closeBg();

		//最后一次，则 重新拉数据，和重新起跑
		if(info_index >= list.Count)
		{
			// After the last notice the cycle pauses 90 s; otherwise the next notice starts after
			// 15 s.
			info_index = 0;
			this.Invoke("showHornAndNotice", 90f);
		}
		else
		{
			//中间的直接起跑
			info_index++;
			this.Invoke("showHornAndNotice", 15f);
		}
    }
}
