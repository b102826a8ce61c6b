/*
 * SDKAnzhiManager is a controller that can be reached through the static Singleton accessor once
 * Awake has stored the instance. DelayFinishPay sends ACT_CARD_PAY_NOT_FINISHED, the same event
 * the receiver sends for unfinished payments.
 */
using UnityEngine;
using System.Xml.Serialization;

public class SDKAnzhiManager : Controller
{
    private static SDKAnzhiManager m_Interface;
    /// <summary>
    /// Returns null until some instance has run Awake.
    /// </summary>
    public static SDKAnzhiManager Singleton()
    {
        return m_Interface;
    }
	void Awake(){m_Interface=this;}

	void OnEnable(){}

	void OnDisable(){}

	void Start(){}

	public void InitSDK()
	{
	    
	}
	
	public void Login()
	{
	  
	}

	public void Logout()
	{
	    
	}

    public void Quit()
    {
         
    }

    public void SetScreenOffTime(int SetScreenOffTime)
	{
	}
	
	
	object OnHandleLoginResult(object pSender)
	{
		return null;
	}

	public void DoPay(string UserID,string BillNO,string ItemName, uint ProductID, int Price)
	{
	    
	}
	
	public void LocationNotification(string url)
	{
	}

	private void DelayFinishPay()
    {
        base.SendEvent(GameEvent.SysEvent.ACT_CARD_PAY_NOT_FINISHED, null);
    }



    public void InitVideoTape()
    {
    }
    public void ShowVideoTapeFloat()
    {
    }
    public void HideVideoTapeFloat()
    {
    }
}
