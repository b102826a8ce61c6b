/*
 * A Unity component that owns one SDKGoogleHK and acts as the entry point for game code through
 * the static Singleton set in Awake. Start initialises billing only on Android and FB on every
 * platform. DoPay records the product and sets HandleBillingState to StartCheckBill_Pay before it
 * queries. The receiver reads those fields and may call DoStartBilling, which moves the state to
 * StartPay_Pay. The receiver also writes currency, currency_code and shareLink.
 */
using UnityEngine;


	public class SDKGoogleHKManager : Controller {

	    /// <summary>
	    /// This stays null until Awake runs, and Singleton returns it as it is.
	    /// </summary>
	    private static SDKGoogleHKManager m_Interface;
        
		private SDKGoogleHK m_SDK = new SDKGoogleHK();

	    public static SDKGoogleHKManager Singleton()
	    {
	        return m_Interface;
	    }
	
		void Awake () 
		{
	       m_Interface = this;
			
		}

		void Start()
		{
			if (Application.platform == RuntimePlatform.Android) {
				// The object name is registered before billing is initialised.
				m_SDK.RegisterRevU3DMsgObjName (gameObject.name);
				GPInitSDK ();
			}
	            InitFBSDK();
		}


		public void InitFBSDK()
		{    
	        m_SDK.FBInitSDK();
	    }

	    public void FBLoginSDK ()
		{
			m_SDK.FBLogin();
	    }

	    public void FBLogoutSDK ()
		{
	        m_SDK.FBLogout();
	    }

	    public void FBShare (string id)
		{
	        if (FB.IsLoggedIn == true)
	        {
				m_SDK.FBShare(id,AppLink);
	        }
	        else
	        {
	            // When logged out, the id is stored and login starts; the receiver's LoginCallback
	            // then resumes the share.
	            shareLink = id;
	            FBLoginSDK();
	        }
	    }

			/// <summary>
			/// The receiver sets this to 1 for HKD and 2 for TWD.
			/// </summary>
			public int currency_code = 1;

			public string currency = "HKD";

			public string mskus = string.Empty;

			public BillState HandleBillingState;  

	    public string shareLink = string.Empty;

	    /// <summary>
	    /// SDKGoogleHK.FBShare drops this link unless it starts with "http".
	    /// </summary>
	    public string AppLink = string.Empty;

			public string GetFBUserId(){
				return m_SDK.GetFBUserid();
			}

			public string GetFBToken(){
				return m_SDK.GetFBToken();
			}


	    public void GPInitSDK()
		{
			IAPInfo iapInfo = GetCacheIAPInfo();
			// If the cached receipt did not split into exactly two parts at ';', mSku is null and
			// null is passed on.
			string proid = iapInfo == null ? string.Empty : iapInfo.mSku;
			m_SDK.GPInitBilling (proid);

			// The currency code is queried with a fixed product id, not the cached one.
			m_SDK.GPGetCurrencyCode ("com.belravel.car.google.1001");
	    }

			public void GPLoginSDK(){
				m_SDK.GPLogin ();
			}
	
			public void GPLogoutSDK(){
				m_SDK.GPLogout ();
			}


		public void GPShare (string id) {
	        m_SDK.GPShare (id);
	    }

		public void DoPay(string productid){
			mskus = productid;
			HandleBillingState = BillState.StartCheckBill_Pay;
			m_SDK.GPDoCheckBilling(productid);
			// DelayFinishPay runs two seconds after every DoPay, whatever the billing outcome is.
			Invoke("DelayFinishPay",2f);
		}
			
		public void DoStartBilling(string productid){
			HandleBillingState = BillState.StartPay_Pay;
			m_SDK.DoGPBilling (productid);
		}

		private void DelayFinishPay(){
			SendEvent(GameEvent.SysEvent.ACT_CARD_PAY_NOT_FINISHED);
		}


		public void LogEvent(string EventName, string value)
	    {
			m_SDK.LogSDKEvent(EventName,value);
	    }

		public void LogPurchase(string currency, float value)
	    {
			m_SDK.LogSDKPurchase(currency,value);
	    }


		/// <summary>
		/// Returns null when no receipt string is stored; otherwise it returns an IAPInfo whose
		/// fields stay null unless the string has exactly one ';'.
		/// </summary>
		public IAPInfo GetCacheIAPInfo()
		{
			string jsonCacheKey = PlayerPrefs.GetString("AppStoreTransactionReceipt", string.Empty);
			if (string.IsNullOrEmpty(jsonCacheKey))
			{
				return null;
			}

			IAPInfo iapInfo = new IAPInfo(jsonCacheKey);
			return iapInfo;
		}
		
	}
