/*
 * Reports player data to Game Center. Start initializes it through IOSGameCenterUtil. One handler
 * sends the user's morale as a score, and another turns achievement progress into a percentage for
 * each configured achievement of that type.
 */
using UnityEngine;

using System.Collections.Generic;
using static zenvodor.protocol.ss2c;

public class GameCenterSend : Controller {

	public GameCenterSend()
	{
		
	}

	// Use this for initialization
	void Start () 
	{
		IOSGameCenterUtil.initGameCenter();
	}
	
	protected void OnEnable()
	{
	}
	
	protected void OnDisable()
	{
	}


	private object OnHandleSendScore( object arg )
	{
		DataUserInfo userInfo = DataUserManager.Singleton().GetUserInfo();
		LogManager.Log("OnHandleSendScore morale = "+userInfo.morale);
		IOSGameCenterUtil.sendGameCenterScore_ShenJia((int)userInfo.morale);
		return null;
	}

	private object OnHandleSendAchievment( object arg )
	{
		RepAchievementChange data = arg as RepAchievementChange;
		
		uint type = data.type;
		uint progress = data.progress_count;
		LogManager.Log("Achievment type = "+type + "; progress = " + progress);
		
		List<AchievementConfigInfo> aList = DataConfigAchievement.Singleton().GetMainTypeList(type);
		
		for (int i = 0; i < aList.Count; i++)
		{
			AchievementConfigInfo info = aList[i];
			
			// Progress over target as a percentage, capped at 100 and truncated when cast:
			// progress 30 of target 120 gives 25, and 150 of 120 gives 125, which is capped to
			// 100.
			float per = ((float)progress / (float)info.TargetValue) * 100.0f;
			per = per>100?100:per;
			LogManager.Log("Achievment_For percentage = "+per+"; info.TargetValue = "+info.TargetValue);
			IOSGameCenterUtil.sendGameCenterAchievment("belravel.racegod.gamecenter."+info.Icon,(int)per);
		}
		return null;
	}

}
