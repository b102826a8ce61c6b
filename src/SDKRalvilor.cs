/*
 * Bridges a Ralvilor platform SDK through PlatformSDK. Plain data classes carry pay and share
 * parameters. Each SDKRalvilor method flattens its inputs into a positional object array and
 * passes it, with a Java method name, to the inherited InvokeJavaMethod. Methods return the
 * negated asyn flag from that call, and GetIsOwnPermission also uses the generic overload to read
 * a bool result. Pay and share check their input before calling out; the other methods pass their
 * parameters through as given.
 */
using UnityEngine;

public class SDKRalvilorPayInfo : SDKPayInfo
{
    /// <summary>
    /// Defaults apply when the caller leaves a field unset: RalvilorID goes as an empty string,
    /// GameUserID as "0", Parm as "1" and PayStone as "300". Fields without initializers go as
    /// null.
    /// </summary>
    public string RalvilorID = string.Empty;
    public string GameUserID = "0";
    public string GameUserName;
    public string ServerID;
    public string ProductID;
    public string ProductPrice;
    public string Parm = "1";
    public string PayStone = "300";
}

public class SDKRalvilorShareInfo {
    /// <summary>
    /// Every field defaults to string.Empty, so an unset field is sent as an empty string rather
    /// than null.
    /// </summary>
    public string LinkURL = string.Empty;
    public string DefaultTitle = string.Empty;
    public string DefaultSubTitle = string.Empty;
    public string DefaultDescrition = string.Empty;
    public string PictureURL = string.Empty;
}
public class SDKRalvilor : PlatformSDK
{
	private bool mIsLandscape			= false;
	private bool mIsBGTransparent		= false;
	
	public SDKRalvilor() : base()
	{
		// Both names are set in the constructor, so they are in place before any method of this
		// instance runs.
		mSDKClassName             = "com.belravel.car.efungoogle.MainActivity";
		mSDKGetInstanceFuncName   = "getInstance";
	} 

    public override bool InitSDK(SDKInitInfo initInfo)
    {
        bool asyn = false;
        InvokeJavaMethod(false, "initSDK", null, ref asyn);
        return (!asyn);
    } 

    public bool Quit(bool isLandScape)
    {
		bool asyn = false;
        object[] objs = {isLandScape};
        InvokeJavaMethod(false, "doSdkQuit", objs, ref asyn);
        
        return (!asyn);
    }

    /// <summary>
    /// Returns true only when the call succeeds and the Java side reports the permission as held.
    /// </summary>
    public bool GetIsOwnPermission(string Permission, string packageName)
	{
		bool asyn = false;
		object[] objs = { Permission, packageName };
		// Permission and packageName are passed in that order; isOwn counts only if asyn stays
		// false.
		bool isOwn = InvokeJavaMethod<bool>(false, "GetIsOwnPermission", objs, ref asyn);

		return (!asyn) && isOwn;
    }

    public bool SwitchAccount(bool isLandScape, bool isShowClose, bool isSupportOffline, bool isHideWellcome)
    {
        bool asyn = false;
        object[] objs = { isLandScape, isShowClose, isSupportOffline, isHideWellcome };
        InvokeJavaMethod(false, "doSdkSwitchAccount", objs, ref asyn);
        return (!asyn);
    }
    
    /// <summary>
    /// Any pay-info type other than SDKRalvilorPayInfo is rejected here with false before any Java
    /// call.
    /// </summary>
    public override bool DoPay(SDKPayInfo payInfo) 
    {
        SDKRalvilorPayInfo pi = payInfo as SDKRalvilorPayInfo;

        if (pi == null) 
        {
            Debug.LogError("can not convert SDKPayInfo type to SDK360PayInfo");
            return false;
        } 
        
        // Parm sits third, between GameUserID and GameUserName, not in declaration order; the Java
        // side receives exactly this sequence of eight strings.
        object[] objs = { 
			pi.RalvilorID, 
			pi.GameUserID, 
			pi.Parm, 
			pi.GameUserName,
			pi.ServerID, 
			pi.ProductID, 
			pi.ProductPrice, 
			pi.PayStone 
		}; 

        bool asyn = false;
		InvokeJavaMethod(false, "doPay", objs, ref asyn);
		        
        return (!asyn);
    }

    /// <summary>
    /// Statu goes as an int, first in the array, ahead of the four identity strings.
    /// </summary>
    public bool ReportStatu(int Statu, string GameUserID, string GameUserName, string RalvilorID, string ServerID)
	{
		object[] objs = { 
			Statu, 
			GameUserID, 
			GameUserName, 
			RalvilorID, 
			ServerID
		}; 
		
		bool asyn = false;
		InvokeJavaMethod(false, "reportGameStatu", objs, ref asyn);
		
		return (!asyn);
    }

    public bool ReportProcess(int Process)
	{
		object[] objs = { Process }; 
		
		bool asyn = false;
		InvokeJavaMethod(false, "reportGameProcess", objs, ref asyn);
		
		return (!asyn);
    }

    public bool DoShare(SDKRalvilorShareInfo payInfo)
    {
        SDKRalvilorShareInfo pi = payInfo;

        // A null share info is logged and returns false without any Java call.
        if (pi == null)
        {
            Debug.LogError("not Pass SDKRalvilorShareInfo");
            return false;
        }

        object[] objs = {
			pi.LinkURL,
			pi.DefaultTitle,
			pi.DefaultSubTitle,
			pi.DefaultDescrition,
			pi.PictureURL
		};

        bool asyn = false;
        InvokeJavaMethod(false, "shareFaceBook", objs, ref asyn);

        return (!asyn);
    }
	
    public override bool Login(SDKLoginParams loginParams)
    {
		Debug.Log("Start Call");
        bool asyn = false;

        // Login passes an empty argument array, whereas Logout passes null.
        InvokeJavaMethod(false, "login", new object[0], ref asyn);
        
        return (!asyn);
    }

    public bool GetContactContent(bool isLandScape, string contactStart, string contactCount)
    {
        object[] objs = { isLandScape, contactStart, contactCount };
        bool asyn = false;
        InvokeJavaMethod(false, "doSdkGetContactContent", objs, ref asyn);
        return (!asyn);
    }

    public bool InviteFriend(bool isLandScape, string strNick, string strPhone, string strQid, string strSMS)
    {
        object[] objs = { isLandScape, strNick, strPhone, strQid, strSMS };
        bool asyn = false;
        InvokeJavaMethod(false, "doSdkInviteFriend", objs, ref asyn);
        return (!asyn);
    }

    public bool InviteFriendBySdk(bool isLandScape, string inviteMsg)
    {
        object[] objs = { isLandScape, inviteMsg };
        bool asyn = false;
        InvokeJavaMethod(false, "doSdkInviteFriendBySdk", objs, ref asyn);
        return (!asyn);
    }
    
	public override bool Logout (SDKLogoutParams logoutParams)
	{
		bool asyn = false;
		
		InvokeJavaMethod(false, "doSdkLogout", null, ref asyn);
		
		return (!asyn);
    }

    public bool Share(bool isLandScape, string title, string desc, string pic, string uiBG, string icon)
    {
        object[] objs = { isLandScape, title, desc, pic, uiBG, icon };
        bool asyn = false;
        InvokeJavaMethod(false, "doSdkShare", objs, ref asyn);
        return (!asyn);
    }
} 
