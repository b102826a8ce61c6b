/*
 * Builds a queue of announcement URLs and feeds them to the web view page one at a time. Init
 * keeps each configured announcement whose time window contains the current UTC seconds and whose
 * platform list includes this app's platform. An announcement with Times 1 is also skipped if the
 * "WebOpenData" preference shows it was opened today. Each EVENT_UI_SHOW_UIWebView event moves the
 * next URL into IxvaNia.currWebURL and opens the UIWebview page. Once the queue is empty, the
 * event stores today's date and raises CLOSE_WEBVIEW.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class WebViewManager : Controller {
	private static WebViewManager m_Instance = null;
	/// <summary>
	/// The number of URLs not yet shown. The next index is Count minus this value, so with 3 URLs
	/// the indexes run 0, 1, 2.
	/// </summary>
	private int surplusWebCount = 0;
	List<string> m_URL_List;
	public static WebViewManager Singleton() {
		return m_Instance;
	}
	void Awake()
	{
		m_Instance = this;
	}
	void OnEnable()
	{
		RegistEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UIWebView, OnHandleShowWebView);
	}

	void OnDisable()
	{
		UnRegistEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UIWebView, OnHandleShowWebView);
	}

	public void Init()
	{
		m_URL_List = new List<string>();
		uint _count = DataConfigAnnouncement.Singleton().GetAnnouncementCount();
		for(uint i = 0; i < _count; i++)
		{
			// Announcement config IDs are 1-based.
			AnnouncementConfigInfo info = DataConfigAnnouncement.Singleton().GetAnnouncementConfigInfo(i+1);
			float _beginTime = info.BeginTime;
			float _endTime = info.EndTime;
			string _URL = info.URL;
			//获取服务器时间为UTC时间
			TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);     
			Int64 _SysTime = Convert.ToInt64(ts.TotalSeconds); 

			bool isTimes = true; //默认可以显示公告
			if(info.Times == 1)
			{
				//只显示一次的处理
				string lastData = PlayerPrefs.GetString("WebOpenData");
				DateTime lastTime;
				if(DateTime.TryParse(lastData, out lastTime))
				{
					int currDay = (DateTime.Today - lastTime.Date).Days;
					// An earlier date, or a preference that does not parse, allows showing; a date
					// of today blocks it.
					isTimes = !(currDay == 0);
				}
			}
			//显示AD的条件：1、符合平台 2、时间在范围内 3、如果只显示一次，必须当前显示次数为零
			if(_SysTime > _beginTime && _SysTime < _endTime 
				&& info.PlatformId.Contains(DataConfigAppMaster.Singleton().m_Info.GetPlatformID()) 
				&& isTimes)
			{
				m_URL_List.Add(_URL);
				surplusWebCount++;
			}
		}
	}

	public bool GetIsShowUI()
	{
		return surplusWebCount > 0;
	}

	private object OnHandleShowWebView(object vArg)
	{
		if(surplusWebCount > 0)
		{
			int index = m_URL_List.Count - surplusWebCount;
			IxvaNia.currWebURL = m_URL_List[index];
			surplusWebCount--;

			// The first page opens at once and later ones after 0.2 s. Invoke finds showWebView by
			// its name string.
			float delay = index == 0 ? 0f : 0.2f; 
			Invoke("showWebView", delay);
		}
		else
		{
			// Saved as a date string that Init parses on the next run.
			PlayerPrefs.SetString("WebOpenData", DateTime.Today.ToString());

			SendEvent(GameEvent.EventWebView.CLOSE_WEBVIEW,null);
		}

		return null;
	}

	private void showWebView()
	{
		SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIWebview");
	}
}
