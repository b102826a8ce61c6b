/*
 * Interprets status strings from the Ralvilor SDK. Init and login messages set the init flag and
 * mLogined, and a successful login also caches the uid, key and time fields. Pay and login results
 * go out as game events through SendEvent. A logout message of any content clears the login and
 * calls RequsetLogout. Most other handlers only compare against fixed status strings and change
 * nothing.
 */
using UnityEngine;

public class SDKRalvilorJavaMsgReceiver : PlatformReveiceBase
{
    private bool mSDKInited = false;
    
    public bool isSDKInited { get { return mSDKInited; } }

    public SDKRalvilorJavaMsgReceiver()
    {
    }
    
    private void onSDKInitialized(string  str)
    {
    	// Any text other than the exact "true" marks the SDK as not initialized.
    	if (str.Equals("true"))
    	{
    		mSDKInited = true;
    	}
    	else
    	{
    		mSDKInited = false;
    	}
    }
    
    private void onLogin(string  str)
    {
		Debug.Log("Login String:" + str);
		// The expected success form is "Success|uid|key|time". The match is case-sensitive, so
		// "success" counts as a failure.
		string[] item = str.Split('|');
		if (item == null || item.Length == 0)
			return;
		for (int i = 0; i < item.Length; i++)
		{
			Debug.Log("Login String:" + item[i]);
		}
		if (item[0].Equals("Success"))
		{
			// Needs at least four fields: "Success|u1|k1|t1" caches u1, k1 and t1. "Success|u1"
			// throws IndexOutOfRangeException after mLogined is already true, so no event is sent.
			mLogined = true;
			GlobalCacheValueManager.Token_UIDRalvilor = item[1];
			GlobalCacheValueManager.Token_KeyRalvilor = item[2];
			GlobalCacheValueManager.Token_TimeRalvilor = item[3];
		}
		else
		{
			mLogined = false;
		}

        // Sent for every message that gets past the length check, carrying the flag just set.
        SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_RALVILOR_LOGIN_RESULT, mLogined);
    }

    /// <summary>
    /// Each branch matches a status string but has no body, so the handler neither changes state
    /// nor raises events. The same holds for every handler below except onLogout and onPay.
    /// </summary>
    private void onLoginOffline(string str)
    {
        if (str.Equals("login_success_in_offline_mode"))
        {
        }
        else if (str.Equals("login_failed_in_offline_mode"))
        {
        } 
    }

    private void onGetSocialInitInfo(string str) 
    {
        if (str.Equals("get_social_init_info"))
        { 
        }
        else if (str.Equals("get_social_init_info_failed_without_login"))
        {
        }
        else if (str.Equals("get_social_init_info_exception"))
        {
        }
    } 
	
	private void onUploadScore(string str) 
	{
		if (str.Equals("upload_score_success"))
		{ 
		}
		else if (str.Equals("upload_score_failed_without_login"))
		{
		}
		else if (str.Equals("upload_score_exception"))
		{
		}
	} 
	
	private void onInviteFriend(string str) 
	{
		if (str.Equals("invite_friend_success"))
		{ 
		}
		else if (str.Equals("invite_friend_failed_without_login"))
		{
		}
		else if (str.Equals("invite_friend_exception"))
		{
		}
	} 

    private void onGetContactContent(string str)
    {
        if (str.Equals("get_contact_content_success"))
        {
        }
        else if (str.Equals("get_contact_content_failed_without_login"))
        {
        }
        else if (str.Equals("get_contact_content_exception"))
        {
        }
    }

    private void onShare(string str)
    {
        if (str.Equals("share_success"))
        {
        }
        else if (str.Equals("share_failed_without_login"))
        {
        }
        else if (str.Equals("share_exception"))
        {
        }
    }

    private void onLogout(string str) 
	{
		if (str.Equals("logout_success"))
		{ 
		}
		else if (str.Equals("logout_failed_without_login"))
		{
		}
		else if (str.Equals("logout_exception"))
		{
		}

        // Runs after the checks whatever the message, so even "logout_exception" drops the login
        // and may reopen the login UI.
        mLogined = false;
        RequsetLogout();
	} 

    /// <summary>
    /// Re-shows the Ralvilor login UI only for login type 1.
    /// </summary>
    protected override void RequsetLogout()
    {
        if (GlobalValueManager.GetLoginType() == 1)
        {
            // request relogout 
			SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UILoginRalvilor");
        }
    }

    private void onGetRankFriend(string str) 
	{
		if (str.Equals("get_rank_friend_success"))
		{ 
		}
		else if (str.Equals("get_rank_friend_failed_without_login"))
		{
		}
		else if (str.Equals("get_rank_friend_exception"))
		{
		}
	} 
	
	private void onGetGlobalRankList(string str) 
	{
		if (str.Equals("get_global_rank_list_success"))
		{ 
		}
		else if (str.Equals("get_global_rank_list_failed_without_login"))
		{
		}
		else if (str.Equals("get_global_rank_list_exception"))
		{
		}
	} 
	
	private void onInviteFriendBySdk(string str) 
	{
		if (str.Equals("invite_friend_by_sdk_success"))
		{ 
		}
		else if (str.Equals("invite_friend_by_sdk_without_login"))
		{
		}
		else if (str.Equals("invite_friend_by_sdk_exception"))
		{
		}
	} 
	
	private void onDisplayGameFriendRank(string str) 
	{
		if (str.Equals("display_game_friend_rank_success"))
		{ 
		}
		else if (str.Equals("display_game_friend_rank_without_login"))
		{
		}
		else if (str.Equals("display_game_friend_rank_exception"))
		{
		}
	} 
	
	private void onBBS(string str) 
	{
		if (str.Equals("bbs_success"))
		{ 
		}
		else if (str.Equals("bbs_without_login"))
		{
		}
		else if (str.Equals("bss_net_invalid"))
		{
		}
		else if (str.Equals("bbs_exception"))
		{
		}
	} 
	
	/// <summary>
	/// A quit result, even "quit_sdk_success", changes no state here.
	/// </summary>
	private void onQuitSDK(string str) 
	{
		if (str.Equals("quit_sdk_success"))
		{ 
		}
		else if (str.Equals("user_close_ui_without_quit_sdk"))
		{
		}
		else if (str.Equals("quit_sdk_exception"))
		{
		}
	} 
	
	private void onRealNameRegister(string str) 
	{
		if (str.Equals("real_name_register_success"))
		{ 
		}
		else if (str.Equals("real_name_register_without_login"))
		{
		}
		else if (str.Equals("real_name_register_exception"))
		{
		}
	} 
	
	private void onAntiAddictionQuery(string str) 
	{
		if (str.Equals("anti_addiction_query_success"))
		{ 
		}
		else if (str.Equals("anti_addiction_without_login"))
		{
		}
		else if (str.Equals("no_user"))
		{
		}
		else if (str.Equals("not_adult"))
		{
		}
		else if (str.Equals("adult"))
		{
		}
		else if (str.Equals("json_data_error"))
		{
		}
		else if (str.Equals("anti_addiction_exception"))
		{
		}
	} 

    private void onPay(string str)
    {
		Debug.Log("DoPay:" + str);
		// Case-sensitive: only "Success" counts, and every other string, including "success", is
		// reported as a payment not finished.
		if (str.Equals("Success"))
        {
            SendEvent(GameEvent.SysEvent.kMSGIDX_REQ_PAY_SUCCESS, null);
        }
        else
        {
            SendEvent(GameEvent.SysEvent.ACT_CARD_PAY_NOT_FINISHED, null);
        }
    }
}
