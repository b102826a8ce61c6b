/*
 * Wraps native Android calls and the FB API behind one set of methods. Most methods pack their
 * arguments into an object array and pass a Java method name to the inherited InvokeJavaMethod;
 * the ref bool result is never read afterwards. FB calls hand their callbacks to the static
 * SDKGoogleHKJavaMsgReceiver.mIntance, so that receiver's Awake must already have run. LogSDKEvent
 * sends one event to three trackers, and LogSDKPurchase adds a purchase log on top of that.
 */
using UnityEngine;


	public class SDKGoogleHK : PlatformSDK {

	        public SDKGoogleHK()
            {
                mSDKClassName = "com.belravel.car.google.MainActivity";
                mSDKGetInstanceFuncName = "getInstance";
            }

           /// <summary>
           /// SDKGoogleHKManager.Start calls this with its own gameObject name, only on Android and
           /// before billing is initialised.
           /// </summary>
           public void RegisterRevU3DMsgObjName(string objname)
            { 
				object[] args = new object[] { objname };
				bool ret = false;
                InvokeJavaMethod(false, "RegisterRevU3DMsgObjName", args, ref ret);
  
            }

	        /// <summary>
	        /// OnInitComplete sets the receiver's isSDKInited flag, and OnHideUnity pauses or
	        /// resumes game time.
	        /// </summary>
	        public void FBInitSDK() {
	            FB.Init(
	                onInitComplete: SDKGoogleHKJavaMsgReceiver.mIntance.OnInitComplete,
	                onHideUnity: SDKGoogleHKJavaMsgReceiver.mIntance.OnHideUnity);

	        }

	        public void FBLogin()
	        {
				FB.Login("public_profile,email,user_friends",SDKGoogleHKJavaMsgReceiver.mIntance.LoginCallback);
	        }

	        public void FBLogout()
	        {
				FB.Logout ();
				// The receiver's logout handler is called directly right after FB.Logout, not
				// passed to FB as a callback.
				SDKGoogleHKJavaMsgReceiver.mIntance.LoginOutCallBack();
	        }

	        public void FBShare(string TextureName,string AppLink)
	        {
				AppLink = AppLink.StartsWith ("http") ? AppLink : string.Empty;
				// The picture URL is the texture name plus ".jpg" on a fixed path; GPShare builds
				// it the same way.
				string picurl = "http://share.example/ARaceGame/Share/" + TextureName + ".jpg";
				FB.Feed(FB.UserId,
					AppLink,
					string.Empty,
					"飄移車神",
					string.Empty,
					picurl,
					string.Empty,
					string.Empty,
					string.Empty,
					string.Empty,
					null,
					SDKGoogleHKJavaMsgReceiver.mIntance.OnShareComplete
				);

	        }

	        public void FBLogEvent(string EventName="",string value=""){
	            // If value does not parse, TryParse leaves f at 0, so "abc" and "" both log 0
	            // while "2.5" logs 2.5.
	            float f = 0;
				float.TryParse(value , out f);
					FB.AppEvents.LogEvent(EventName, f);
	        }

	        public void FBLogPurchase(string currency,float value){
				// LogPurchase takes the amount first, which is the reverse of this method's
				// parameter order.
				FB.AppEvents.LogPurchase(value, currency);
	        }

			public string GetFBUserid(){
				return FB.UserId;
			}

			public string GetFBToken(){			
				return FB.AccessToken;
			}

			/// <summary>
			/// The manager passes the SKU from the cached receipt here, or an empty string when no
			/// receipt is cached.
			/// </summary>
			public void GPInitBilling(string productid){
				bool ret = false;
				object[] args = new object[] { productid };
				InvokeJavaMethod(false, "InitGoogleBilling", args, ref ret);
			}

			/// <summary>
			/// DoPay calls this after it records the product and sets the billing state.
			/// </summary>
			public void GPDoCheckBilling(string proid){
				bool ret = false;
				object[] args = new object[]{proid};
				InvokeJavaMethod(false,"DoQuery",args,ref ret);
			}

			public void GPGetCurrencyCode(string proid){
				bool ret = false;
				object[] args = new object[]{proid};
				InvokeJavaMethod(false,"getCurrencyCode",args,ref ret);
			}

			public void DoGPBilling(string proid){
				bool ret = false;
				object[] args = new object[]{proid};
				InvokeJavaMethod(false,"DoBill",args,ref ret);
			}

			public void GPLogin(){
				bool ret = false; 
                
                // Takes no arguments, so null is passed instead of an array.
                InvokeJavaMethod(false, "LoginGoogle",null, ref ret);
			}

			public void GPLogout(){
				bool ret = false; 
				InvokeJavaMethod(false, "LogoutGoogle",null, ref ret);

			}

			public void GPShare(string TextureName){
				bool ret = false;
				string picurl = "http://share.example/ARaceGame/Share/" + TextureName + ".jpg";
				object[] args = new object[] {picurl};
				InvokeJavaMethod(false, "GoogleShare", args, ref ret);
			}

	        public void AppsFlyerLogEvent(string EventName="",string value=""){
	            bool ret = false;
				object[] args = new object[] { EventName,value };
				InvokeJavaMethod(false, "appsflyerEvent", args, ref ret);
	        }
	        
			public void InmobiLogEvent(string EventName="",string value=""){
				bool ret = false;
				object[] args = new object[] { EventName,value };
				InvokeJavaMethod(false, "tagEvent", args, ref ret);
			}

			/// <summary>
			/// The same raw value string goes to all three trackers, and only FBLogEvent parses it
			/// into a number.
			/// </summary>
			public void LogSDKEvent(string EventName, string value){
	            AppsFlyerLogEvent(EventName,value);
                InmobiLogEvent(EventName,value);
				FBLogEvent(EventName,value);
			}

			public void LogSDKPurchase(string currency, float value){
				FBLogPurchase(currency,value);
				// The event value joins the currency and the amount, so "HKD" and 38 give "HKD38";
				// FBLogEvent cannot parse that string, so the FB copy of this event carries 0.
				LogSDKEvent("付费", currency + value);
			}




	}
