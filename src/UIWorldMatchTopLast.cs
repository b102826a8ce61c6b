/*
 * Previous-period leaderboard tab. Each time it is enabled it requests the last-period ranking. On
 * TOP_LIST it copies topLastList and selfLastTopInfo into the base class and redraws. The self row
 * stays hidden until data shows a nonzero rank.
 */
using UnityEngine;
using System.Collections.Generic;
public class UIWorldMatchTopLast : UIWorldMatchTopBase
{	
	void Start()
	{		
		Init();
		txt_tip.text = Localization.Get("WORLD_MATCH_32");
		txt_tip.gameObject.SetActive(false);
		ShowList();
		selfItem.gameObject.SetActive(false);
	}

	void Update()
	{
		
	}

	void OnEnable()
	{
		// The current tab listens to the same TOP_LIST event, so any enabled tab reloads from its
		// own list whenever either response arrives.
		RegistEvent(GameEvent.EventWorldMatch.TOP_LIST, OnHandleTopList);
		WorldMatchDataManager.Singleton().ReqWorldMatchTop(zenvodor.app.rank.ERankPeriodType.eRank_Period_Last);
	}

	void OnDisable()
	{
		UnRegistEvent(GameEvent.EventWorldMatch.TOP_LIST, OnHandleTopList);
	}

	private object OnHandleTopList(object pSender)
	{
		m_top_list.Clear();
		m_top_list.AddRange(WorldMatchDataManager.Singleton().topLastList);
		selfInfo = WorldMatchDataManager.Singleton().selfLastTopInfo;
		selfItem.ShowInfo(selfInfo);		
		selfItem.gameObject.SetActive(selfInfo.rank != 0);

		ShowList();
		return null;
	}
}
