	/*
	 * Wraps the WeChat install check, login, and sharing of screenshots, local images, image URLs
	 * and app cards. Each public method calls its private counterpart except in the macOS editor,
	 * where the install check reports false and the rest do nothing.
	 */
	using UnityEngine;
	
public class IOSWeChatUtil {

	public IOSWeChatUtil()
	{
		
	}

	private static bool IsInstalledWeChat()
	{
		return false;
	}
	/// <summary>
	/// Returns false in the editor, so callers that gate WeChat features on this see WeChat as
	/// absent there.
	/// </summary>
	public static bool IOSIsInstalledWeChat( )
	{
		if(Application.platform != RuntimePlatform.OSXEditor)
		{
			return IsInstalledWeChat();
		}
		
		return false;
	}

	private static void WeChatLogin()
	{
	}
	public static void IOSWeChatLogin( )
	{
		if(Application.platform != RuntimePlatform.OSXEditor)
		{
			WeChatLogin();
		}
	}


	private static void WeChatScreenShotShare(int scene, string filename)
	{
	}
	/// <summary>
	/// scene is forwarded as it is, and its meaning is left to the private method.
	/// </summary>
	public static void IOSWeChatScreenShotShare( int scene, string filename)
	{
		if(Application.platform != RuntimePlatform.OSXEditor)
		{
			WeChatScreenShotShare(scene,filename);
		}
	}

	private static void WeChatLocaImageShare(int scene,  string name)
	{
	}
	public static void IOSWeChatLocaImageShare( int scene,string name)
	{
		if(Application.platform != RuntimePlatform.OSXEditor)
		{
			WeChatLocaImageShare(scene,name);
		}
	}

	private static void WeChatURLImageShare(int scene,  string url)
	{
	}
	public static void IOSWeChatURLImageShare( int scene,string url)
	{
		if(Application.platform != RuntimePlatform.OSXEditor)
		{
			WeChatURLImageShare(scene,url);
		}
	}
	
	private static void WeChatAppShare(int scene, string title,  string description)
	{
	}
	/// <summary>
	/// title and description go through unchanged, with scene chosen the same way as for the other
	/// share calls.
	/// </summary>
	public static void IOSWeChatAppShare( int scene, string title , string description)
	{
		if(Application.platform != RuntimePlatform.OSXEditor)
		{
			WeChatAppShare(scene,title,description);
		}
	}

}
