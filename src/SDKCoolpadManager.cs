/*
 * Holds a static handle to the Controller instance set in Awake, reachable through Singleton().
 * Every SDK-facing method here has an empty body, so calls do nothing.
 */
using UnityEngine;

public class SDKCoolpadManager : Controller
{
    private static SDKCoolpadManager m_Interface;

    public SDKCoolpadManager()
    {

    }

    /// <summary>
    /// Returns null until some instance has run Awake; with several instances, the last one to run
    /// Awake wins.
    /// </summary>
    public static SDKCoolpadManager Singleton()
    {
        return m_Interface;
    }

    void Awake()
    {
        m_Interface = this;
    } 
    
    void OnEnable () {
	}

    void OnDisable()
    {

    }

    void Start()
    {
    }       

    public void InitSDK()
    {
    }   
    
    public void Login()
    {
    }

    public void Logout()
    {

    }

    public void SetScreenOffTime(int SetScreenOffTime)
    {

    }

    public void DoPay(string UserID, string BillNO, string ItemName, uint ProductID, int Price)
    {
    }  

    public void LocationNotification(string url)
    {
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
