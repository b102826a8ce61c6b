/*
 * Initializes Game Center and sends scores and achievement progress through static wrappers. The
 * wrappers call their private counterparts everywhere except the macOS editor, where every call
 * does nothing.
 */
using UnityEngine;

public class IOSGameCenterUtil {

	private static void InitGameCenter()
	{
	}
	public static void initGameCenter( )
	{
		if(Application.platform != RuntimePlatform.OSXEditor)
		{
			InitGameCenter();
		}
	}

	private static void sendScore_ShenJia(int score)
	{
	}
	public static void sendGameCenterScore_ShenJia( int score )
	{
		if(Application.platform != RuntimePlatform.OSXEditor)
		{
			sendScore_ShenJia(score);
		}
	}
	
	private static void sendAchievment(string achievment , int Complete)
	{
	}
	/// <summary>
	/// GameCenterSend passes Complete as a whole percentage from 0 to 100.
	/// </summary>
	public static void sendGameCenterAchievment( string achievment, int Complete)
	{
		if(Application.platform != RuntimePlatform.OSXEditor)
		{
			sendAchievment(achievment , Complete);
		}
	}

}
