/*
 * Wraps the 3D Touch check and setup. Each public method calls its private counterpart except in
 * the macOS editor, where the check returns false and setup is skipped.
 */
using UnityEngine;


public  class IOS3DTouchUtil {
	
	private static bool Is3DTouchAllow()
	{
		return false;
	}
	public static bool IOSIs3DTouchAllow( )
	{
		if(Application.platform != RuntimePlatform.OSXEditor)
		{
			return Is3DTouchAllow();
		}
		
		return false;
	}

	
	private static void init3DTouch(int x , int y , int width , int height)
	{
	}
	public static void initIOS3DTouch(int x , int y , int width , int height)
	{
		if(Application.platform != RuntimePlatform.OSXEditor)
		{
			init3DTouch(x,y,width,height);
		}
	}

}
