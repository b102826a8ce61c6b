/*
 * Wraps the native login, sharing, price-locale and analytics calls behind static methods. Every
 * public method checks the runtime platform and calls its private counterpart everywhere except
 * the macOS editor. In the editor, the void methods do nothing and the getters return fixed
 * defaults: 1 for the price locale, and an empty string for the Facebook id and token.
 */
using UnityEngine;

public  class IOSHongKongUtil : MonoBehaviour
{
	private static int PriceLocale()
	{
		return 1;
	}
	public static int IOSPriceLocale( )
	{
		if(Application.platform != RuntimePlatform.OSXEditor)
		{
			return PriceLocale();
		}
		
		return 1;
	}
	
	private static string FacebookUserId()
	{
		return string.Empty;
	}
	/// <summary>
	/// The editor path returns an empty string here, never null, so callers can test for empty
	/// alone.
	/// </summary>
	public static string IOSFacebookUserId( )
	{
		if(Application.platform != RuntimePlatform.OSXEditor)
		{
			return FacebookUserId();
		}
		
		return string.Empty;
	}
	
	private static string FacebookAccountToken()
	{
		return string.Empty;
	}
	/// <summary>
	/// Same contract as the user id: the editor path yields an empty string, never null.
	/// </summary>
	public static string IOSFacebookAccountToken( )
	{
		if(Application.platform != RuntimePlatform.OSXEditor)
		{
			return FacebookAccountToken();
		}
		
		return string.Empty;
	}
	
	private static void FacebookLogin()
	{
	}
	public static void IOSFacebookLogin( )
	{
		if(Application.platform != RuntimePlatform.OSXEditor)
		{
			FacebookLogin();
		}
	}
	
	private static void FacebookLogout()
	{
	}
	public static void IOSFacebookLogout( )
	{
		if(Application.platform != RuntimePlatform.OSXEditor)
		{
			FacebookLogout();
		}
	}

	private static void FacebookShareLocaImage(string name)
	{
	}
	public static void IOSFacebookShareLocaImage(string name)
	{
		if(Application.platform != RuntimePlatform.OSXEditor)
		{
			FacebookShareLocaImage(name);
		}
	}


	private static void FacebookShareScreenShot(string filename)
	{
	}
	public static void IOSFacebookShareScreenShot(string filename)
	{
		if(Application.platform != RuntimePlatform.OSXEditor)
		{
			FacebookShareScreenShot(filename);
		}
	}


	private static void FacebookSendEvent(string name)
	{
	}
	public static void IOSFacebookSendEvent(string name)
	{
		if(Application.platform != RuntimePlatform.OSXEditor)
		{
			FacebookSendEvent(name);
		}

	}


	private static void FacebookSendPurchase(string currency,int purchase)
	{
	}
	/// <summary>
	/// Arguments are passed through unchanged, so the purchase amount must already be an integer in
	/// the caller's units.
	/// </summary>
	public static void IOSFacebookSendPurchase(string currency,int purchase)
	{
		if(Application.platform != RuntimePlatform.OSXEditor)
		{
			FacebookSendPurchase(currency,purchase);
		}
	}
	
	
	private static void AppsFlyerTrackEvent(string name,string value)
	{
	}
	/// <summary>
	/// name and value go through as plain strings, so any structured event data must be serialized
	/// by the caller first.
	/// </summary>
	public static void IOSAppsFlyerTrackEvent(string name,string value)
	{
		if(Application.platform != RuntimePlatform.OSXEditor)
		{
			AppsFlyerTrackEvent(name,value);
		}
	}
	
	private static void AppsFlyerTrackInAppContent(string content,string value)
	{
	}
	public static void IOSAppsFlyerTrackInAppContent(string content,string value)
	{
		if(Application.platform != RuntimePlatform.OSXEditor)
		{
			AppsFlyerTrackInAppContent(content,value);
		}
	}
	
}
