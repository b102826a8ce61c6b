/*
 * Shows or hides the recording menu through static wrappers that call the private methods
 * everywhere except the macOS editor, where both do nothing.
 */
using UnityEngine;

public class IOSRecNowUtil {

	public IOSRecNowUtil()
	{
		
	}

	private static void ShowWeRecMenu()
	{
	}
	public static void showControl(  )
	{
		if(Application.platform != RuntimePlatform.OSXEditor)
		{
			ShowWeRecMenu();
		}
	}

	private static void HideWeRecMenu()
	{
	}
	public static void hideControl(  )
	{
		if(Application.platform != RuntimePlatform.OSXEditor)
		{
			HideWeRecMenu();
		}
	}

}
