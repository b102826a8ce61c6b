/*
 * Forwards account registration, role creation, login and payment events to the private OnTDSDK
 * methods, except in the macOS editor, where every call does nothing.
 */
using UnityEngine;

public class IOSTalkingData  {

	public IOSTalkingData()
	{
		
	}

	private static void OnTDSDKRegister(string account)
	{
	}
	public static void OnIOSRegister( string account )
	{
		if(Application.platform != RuntimePlatform.OSXEditor)
		{
			OnTDSDKRegister(account);
		}
	}
	
	private static void OnTDSDKCreateRole(string name)
	{
	}
	public static void OnIOSCreateRole( string name )
	{
		if(Application.platform != RuntimePlatform.OSXEditor)
		{
			OnTDSDKCreateRole(name);
		}
	}

	private static void OnTDSDKLogin(string account)
	{
	}
	public static void OnIOSLogin( string account )
	{
		if(Application.platform != RuntimePlatform.OSXEditor)
		{
			OnTDSDKLogin(account);
		}
	}
	
	private static void OnTDSDKPay(string account,string orderId, int amount)
	{
	}
	/// <summary>
	/// account, orderId and amount are passed unchanged in that order, and the amount is an int, so
	/// callers convert prices first.
	/// </summary>
	public static void OnIOSPay( string account,string orderId, int amount )
	{
		if(Application.platform != RuntimePlatform.OSXEditor)
		{
			OnTDSDKPay(account,orderId,amount);
		}
	}

}
