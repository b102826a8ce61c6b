/*
 * Receives callbacks from the FB API and string messages from the native side, and turns them into
 * game events or changes on SDKGoogleHKManager. Awake stores the instance in a static field, which
 * SDKGoogleHK hands to FB as the callback target. Billing callbacks read the manager's
 * HandleBillingState: when it is StartCheckBill_Pay, an empty inventory query or a finished
 * consume starts real billing through DoStartBilling. Several of the callbacks have empty bodies.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Security.Cryptography;

public class SDKGoogleHKJavaMsgReceiver : PlatformReveiceBase {

		public SDKGoogleHKJavaMsgReceiver(){
		}

	    /// <summary>
	    /// This is set only in Awake, so it stays null until that runs, and a later instance's
	    /// Awake replaces it.
	    /// </summary>
	    private static SDKGoogleHKJavaMsgReceiver m_intance = null;
	    public static SDKGoogleHKJavaMsgReceiver mIntance {
	        get {
	            return m_intance;
	        }
	    }

		/// <summary>
		/// OnInitComplete sets this to true, and nothing in this class sets it back.
		/// </summary>
		private static bool mSDKInited = false;
		public static bool isSDKInited {
			get {
				return mSDKInited;
			}
		}

	    private static Dictionary<string,int> OPCodeMap;
        private static Dictionary<string,int> InitcodeMap; 

		void Awake() {	
			m_intance = this;
		}

    public void OnInitComplete (){
    mSDKInited = true;
    }

        public void OnHideUnity(bool isGameShown)
		{
			// FB UI hiding the game sets timeScale to 0, and showing it sets 1; any earlier
			// timeScale other than 1 is not restored.
			if(isGameShown){
				Time.timeScale = 1;
			}else{
				Time.timeScale = 0;
			}
        }


		public void LoginCallback(FBResult result)
		{
		    // A failed login returns here without sending any event.
		    if (result.Error != null)
		    {
		        return;
		    }
						
		    if (FB.IsLoggedIn)
		    { 
	            if(!string.IsNullOrEmpty(SDKGoogleHKManager.Singleton().shareLink))
	            {
	    			string pendingLink = SDKGoogleHKManager.Singleton().shareLink;
	    			// The link is cleared before calling FBShare, so if login is lost again,
	    			// FBShare stores the link anew instead of keeping the old one.
	    			SDKGoogleHKManager.Singleton().shareLink = string.Empty;
	    			SDKGoogleHKManager.Singleton().FBShare(pendingLink);
	            }else{
	    			// The login event is sent only when no share is waiting for login.
	    			SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_MYCARD_FACEBOOK_LOGIN);
				}

		    }
					
	    }

	    public void LoginOutCallBack () { 
	    }

		public void OnShareComplete(FBResult result)
	    {
				// The pending link is cleared whatever the share result was.
				SDKGoogleHKManager.Singleton().shareLink = string.Empty;
	    }

        public void didReceiveConversionData(string json)
        {

        }

        public void didReceiveConversionDataWithError(string error)
        {

        }

        public void onInAppBillingSuccess(string info)
        {

        }

        public void onInAppBillingFailure(string info)
        {

        }

		public void OnInitFinish(string resultType)
        {
            // resultType is ignored, and a fixed startup event with value "0" goes to all three
            // trackers.
            SDKGoogleHKManager.Singleton().LogEvent("游戏启动成功","0");
        }

		public void OnNoticeBillFail(string resultType){
			// Only codes "2" and "3" show a notice; the other listed codes and any unlisted code
			// do nothing.
			switch (resultType) {
			case "0":
				break;
			case "1":
				break;
			case "2":
				SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_GOOGLEHK_Notice, "Network connection is down");
				break;
			case "3":
				SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_GOOGLEHK_Notice, "Billing API version is not supported for the type requested");
				break;
			case "4":
				break;
			case "5":
				break;
			case "6":
				break;
			case "7":
				break;
			case "8":
				break;
			}
	
		}

		public void OnGoogleLoginSuccess(string userid){
			GlobalCacheValueManager.UID_GoogleHK = userid;
			// The token is emptied, so only the user id is kept for this login.
			GlobalCacheValueManager.Token_GoogleHK = string.Empty;
			SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_GOOGLEHK_LOGIN_START);

		}

		public void OnQueryCurrencyCode(string CurrencyCode){
			// "HKD" gives 1 and "TWD" gives 2, and both leave currency unchanged; any other code
			// falls back to 1 and also resets currency to "HKD".
			switch (CurrencyCode) {
				case "HKD":
					SDKGoogleHKManager.Singleton().currency_code = 1;
					break;
				case "TWD":
					SDKGoogleHKManager.Singleton().currency_code = 2;
					break;
				default:
					SDKGoogleHKManager.Singleton().currency_code = 1;
					SDKGoogleHKManager.Singleton().currency = "HKD";
					break;
			}
		}


		public void OnIabPurchaseFinished(string json){                                              
			SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_GOOGLEHK_Pay_SUCCESS,json);
		}

		public void OnIabPurchaseFail(string error)
		{
			SendEvent(GameEvent.SysEvent.ACT_CARD_PAY_NOT_FINISHED);
		}

		/// <summary>
		/// A non-empty result is forwarded as a finished purchase; an empty one starts billing for
		/// the product that DoPay stored in mskus, but only while the check state is active.
		/// </summary>
		public void onQueryInventoryFinished(string json){		
			if(!string.IsNullOrEmpty(json))
			{				
				OnIabPurchaseFinished(json);
			}else{
			if (SDKGoogleHKManager.Singleton ().HandleBillingState == BillState.StartCheckBill_Pay) {
					SDKGoogleHKManager.Singleton ().DoStartBilling (SDKGoogleHKManager.Singleton ().mskus);
				}
			}

		}

		public void onConsumeFinished(string skus){
			if (SDKGoogleHKManager.Singleton ().HandleBillingState == BillState.StartCheckBill_Pay) {
				// This uses the SKU string from the consume result, not mskus.
				SDKGoogleHKManager.Singleton ().DoStartBilling (skus);
			}
		}			

		public void onConnectionFailed(string error){
			// Sends the same notice text as billing failure code "2".
			SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_GOOGLEHK_Notice, "Network connection is down");
		}

}
