/*
 * Starts the store and buys a product by id through static wrappers that skip the private calls in
 * the macOS editor.
 */
using UnityEngine;

public class IOSStoreKitUtil {

	public IOSStoreKitUtil()
	{
		
	}

	private static void InitStoreKit()
	{
	}
	public static void initAppStore()
	{
		if(Application.platform != RuntimePlatform.OSXEditor)
		{
			InitStoreKit();
		}
	}
	
	private static void PayWithProduct(string productId)
	{
	}
	public static void payIOSStore( string productId )
	{
		if(Application.platform != RuntimePlatform.OSXEditor)
		{
			PayWithProduct(productId);
		}
	}

}
