/*
 * Current-period leaderboard tab. Each time it is enabled it subscribes to TOP_LIST and requests
 * the current-period ranking. On the event it copies topList and selfTopInfo into the base class
 * and redraws the list. The self row stays hidden until data shows a nonzero rank.
 */
using UnityEngine;
using System.Collections.Generic;
public class UIWorldMatchTopCur : UIWorldMatchTopBase
{    
	void Start()
	{		
		Init();
		txt_tip.text = Localization.Get("WORLD_MATCH_31");
		txt_tip.gameObject.SetActive(false);
		ShowList();
		selfItem.gameObject.SetActive(false);
	}

	void Update()
	{
		
	}

	void OnEnable()
	{
		RegistEvent(GameEvent.EventWorldMatch.TOP_LIST, OnHandleTopList);
		WorldMatchDataManager.Singleton().ReqWorldMatchTop(zenvodor.app.rank.ERankPeriodType.eRank_Period_Curr);
	}

	void OnDisable()
	{
		UnRegistEvent(GameEvent.EventWorldMatch.TOP_LIST, OnHandleTopList);
	}

	private object OnHandleTopList(object pSender)
	{
		m_top_list.Clear();
		m_top_list.AddRange(WorldMatchDataManager.Singleton().topList);
		selfInfo = WorldMatchDataManager.Singleton().selfTopInfo;
		selfItem.ShowInfo(selfInfo);		
		selfItem.gameObject.SetActive(selfInfo.rank != 0);

		ShowList();
		return null;
	}
}
