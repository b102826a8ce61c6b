/*
 * Turns '|'-separated status strings from the Coolpad SDK into state: the init flag, mLogined and
 * a cached auth key. It raises game events through SendEvent for login and pay results. A
 * switch-account message always ends in RequsetLogout, which reshows the Coolpad login UI only for
 * login type 1.
 */
using System;
using UnityEngine;

public class SDKCoolpadJavaMsgReceiver : PlatformReveiceBase
{
	private bool mSDKInited = false;
	
	public bool isSDKInited { get { return mSDKInited; } }
    
    public SDKCoolpadJavaMsgReceiver()
    {
    }
    
    private void onSDKInitialized(string  str)
    {
    	// Only the exact strings "true" and "false" change the flag; any other value leaves it as
    	// it was.
    	if (str.Equals("true"))
    	{
    		mSDKInited = true;
    	}
    	else if (str.Equals("false"))
    	{
    		mSDKInited = false;
    	}
    }
    
    private void onLogin(string  str)
    {
		string[] item = str.Split('|');
		// Expects "status|detail". Every known status reads item[1], so a known status with no '|'
		// throws IndexOutOfRangeException. An unknown status leaves mLogined unchanged, but the
		// event is still sent.
		if (item[0].Equals("cancel"))
		{
			//user cancel-operation.
			mLogined  = false;
		}
		else if (item[0].Equals("failed"))
		{
			//login failed
			mLogined  = false;
			string ErrorStr = item[1];
		}
		else if (item[0].Equals("success"))
		{
			//login success
			string s = item[1];
            // For "success|abc", the cached Coolpad auth key becomes "abc".
            GlobalCacheValueManager.Auth_KeyCoolpad = item[1];
            mLogined = true;
		}
		else if (item[0].Equals("exception"))
		{
			string ExceptionStr = item[1];
			mLogined = false;
		}
		
		Debug.Log(str);

        SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_COOLPAD_LOGIN_RESULT, mLogined);
    } 

    private void onGetToken(string str) 
    { 
    }
    
    private void onSwitchAccount(string str)
    {
        string[] item = str.Split('|');
        
        Debug.Log(str);
        
        if (item.Length > 1)
        {
            if (item[0].Equals("cancel"))
            {
                //switch cancel.
            }
            else if(item[0].Equals("failed"))
            {
                //switch err.
                string ErrorStr = item[1];
            }
        }
        // Runs whatever the message says, even "cancel", so any switch attempt drops the login and
        // may reopen the login UI.
        mLogined = false;
        RequsetLogout();
    }
    
    protected override void RequsetLogout()
    {
        if (GlobalValueManager.GetLoginType() == 1)
        {
            // request relogout 
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UILoginCoolpad");
        }
    }

    private void onPay(string str) 
    {
        string[] item = str.Split('|');
        
        if (item[0].Equals("failed"))
        {
            // Convert.ToInt32 throws FormatException if the detail is not an integer. Of the
            // listed codes only 2020 acts: "failed|2020" clears the login and asks for a new one,
            // then falls through to the same not-finished event as every other code.
            int errorId = Convert.ToInt32(item[1]);

            switch (errorId)
            {
    			case 2:
				{
					break;
				}
				case 3:
				{
					break;
				} 
				case 1010:
				{
					break;
				}
				case 2020:
				{		
					mLogined  = false;
					ShowRequestLogin();
					break;
				}
				case 4210:
				{
					break;
				}
				case 4230:
				{
					break;
				}
				case 4240:
				{
					break;
				}
				case 4100:
				{
					break;
				}
				case 4112:
				{
					break;
				}
				case 509:
				{
					break;
				}
				case 4101:
				{
					break;
				}
				case 4111:
				{
					break;
				}
				case 4102:
				{
					break;
				}
            }
            SendEvent(GameEvent.SysEvent.ACT_CARD_PAY_NOT_FINISHED, null);
        }
        else if(item[0].Equals("success"))
        {
            // Only "success|ok" reports payment success; "nosign" and "errorsign" report not
            // finished, and any other detail sends no event.
            if (item[1].Equals("nosign"))
            {
                SendEvent(GameEvent.SysEvent.ACT_CARD_PAY_NOT_FINISHED, null);
            }
            else if (item[1].Equals("errorsign"))
            {
                SendEvent(GameEvent.SysEvent.ACT_CARD_PAY_NOT_FINISHED, null);
            }
            else if (item[1].Equals("ok"))
            {
                SendEvent(GameEvent.SysEvent.kMSGIDX_REQ_PAY_SUCCESS, null);
            }
         }
     }
}
