/*
 * Wraps a Coolpad platform SDK behind PlatformSDK. The constructor sets the Java class name and
 * its instance getter. Each method packs its arguments into an object array and passes it, with a
 * method name, to the inherited InvokeJavaMethod. Every method returns the negation of the asyn
 * flag that call leaves behind, so it returns true only when asyn stays false.
 */
using UnityEngine;

public class SDKCoolpad : PlatformSDK
{
	public SDKCoolpad() : base()
	{
		mSDKClassName             = "com.belravel.car.coolpad.MainActivityCoolpad";
		mSDKGetInstanceFuncName   = "getInstance";
	} 

	/// <summary>
	/// Precondition: payInfo is a SDKCoolpadPayInfo, because its fields are read straight from the
	/// as-cast result.
	/// </summary>
	public override bool DoPay(SDKPayInfo payInfo) 
	{
		SDKCoolpadPayInfo pi = payInfo as SDKCoolpadPayInfo;
        
		bool asyn = false;

		// The arguments are positional, so this order must match what the Java "pay" side expects.
		object[] objs = { 
			pi.transid,
			pi.accessToken,
			pi.openID,
		}; 
        
        InvokeJavaMethod(false, "pay", objs, ref asyn);
        
        return (!asyn);
    }


    public override bool InitSDK(SDKInitInfo initInfo)
    {
        SDKCoolpadInitInfo info = initInfo as SDKCoolpadInitInfo;

        bool asyn = false;

        // Six values go in a fixed order; reordering them shifts every argument on the Java side.
        object[] objs = { 
            info.enableDCAgentDebugMode,
            info.DCAgentUploadInterval,
            info.appID, 
            info.appKey, 
            info.isLandScape, 
            info.floatIconTransparency 
        };
        
        InvokeJavaMethod(false, "initSDK", objs, ref asyn);
        
        return (!asyn);
    } 

    public override bool Login(SDKLoginParams loginParams)
    {
        bool asyn = false;

        InvokeJavaMethod(false, "login", null, ref asyn);
        
        return (!asyn);
    }

    public bool Quit(bool isLandScape)
    {
        bool asyn = false;

        InvokeJavaMethod(false, "quitSDK", null, ref asyn);

        return (!asyn);
    }
    
    public bool ShowUserAssist()
    {
        bool asyn = false;

        InvokeJavaMethod(false, "showUserAssist", null, ref asyn);

        return (!asyn);
    }
    
    public bool CloseUserAssist()
    {
        bool asyn = false;
        
        InvokeJavaMethod(false, "closeUserAssist", null, ref asyn);
        
        return (!asyn);
    }
    
    public bool SwitchAccount()
    {
        bool asyn = false;
        
        InvokeJavaMethod(false, "switchAccount", null, ref asyn);
        
        return (!asyn);
    }
}
