/*
 * Handles SDKAmigo's string callbacks. onLogin updates the inherited mLogined and, on success,
 * reads the player ID, token, nickname and phone back through SDKAmigo.GetInstance(). onPay maps
 * the result text to a pay-success or pay-not-finished event.
 */
using System;
using System.Linq;
using UnityEngine;

public class SDKAmigoJavaMsgReceiver : PlatformReveiceBase
{
    private bool mSDKInited;

    public bool isSDKInited()
    {
        return mSDKInited;
    }

    #region Callbacks from java
    private void onLogin(string str)
    {
        Debug.Log("onLogin -- " + str);
        // Text other than the three known tags leaves mLogined unchanged, but the result event
        // still goes out with that previous value.
        if (str.Equals("login_success"))
        {
            mLogined = true;
            string playerID = SDKAmigo.GetInstance().GetPlayerID();
            string token = SDKAmigo.GetInstance().GetToken();
            string nickName = SDKAmigo.GetInstance().GetNickName();
            string phone = SDKAmigo.GetInstance().GetPhone();
            Debug.Log(string.Format("playerID = {0}  nickName = {1}  phone = {2}",playerID,nickName,phone));

        }

        else if (str.Equals("login_error"))
        {
            mLogined = false;
        }

        else if (str.Equals("login_cancel"))
        {
            mLogined = false;
        }

        base.SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_AMIGO_LOGIN_RESULT, mLogined);
    }

    /// <summary>
    ///  充值的回调函数
    /// </summary>
    /// <param name="str"></param>
    private void onPay(string str)
    {
        Debug.Log("onPay -- " + str); 

        if (str.Equals("pay_success"))
        {   
        }
        else if (str.Equals("pay_failed") || str.Equals("pay_cancel"))
        {  
        } 
        // Only an exact "pay_success" counts as success. "pay_failed", "pay_cancel" and any other
        // text send ACT_CARD_PAY_NOT_FINISHED.
        if (str.Equals("pay_success"))
        {
            base.SendEvent(GameEvent.SysEvent.kMSGIDX_REQ_PAY_SUCCESS, null);
        }
        else
        {
            base.SendEvent(GameEvent.SysEvent.ACT_CARD_PAY_NOT_FINISHED, null);
        }
       
    }
    #endregion
   
}
