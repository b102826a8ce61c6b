/*
 * Keeps a static handle to the MonoBehaviour set in Awake and exposes SDK-shaped methods that do
 * nothing. GetIsOwnPermission is the only instance method returning a value, and it always reports
 * true without consulting SDKRalvilor.
 */
using UnityEngine;

public class SDKRalvilorManager : MonoBehaviour 
{
    private static SDKRalvilorManager m_Interface;
    
    public SDKRalvilorManager()
    {
        
    }
    
    /// <summary>
    /// Returns null before any instance has run Awake; the last instance to run Awake replaces
    /// earlier ones.
    /// </summary>
    public static SDKRalvilorManager Singleton()
    {
        return m_Interface;
    }
    
    void Awake()
    {
        m_Interface = this;
    }
    
    // Use this for initialization
    void Start () 
    {
    }        
    
    public void InitSDK()
    {
    }   
    
    public void Login()
    {
    }

    public bool GetIsOwnPermission(string Permission, string packageName)
    {
        return true;
    }

    /// <summary>
    /// The "Default" parameter values let callers omit the identity fields; the body ignores all of
    /// them.
    /// </summary>
    public void ReportStatu(RalvilorPlatformGameState Statu, string GameUserID = "Default", string GameUserName = "Default", string RalvilorID = "Default", string ServerID = "Default")
    {
    } 
    
    public void ReportProcess(int Process)
    {
    }

    public void SetScreenOffTime(int SetScreenOffTime)
    {
    }

    public void DoPay(string RalvilorID, string UserID, string ProductID, double Price, string UserName, string ServerID, string BillNO, string ItemName, string NotifyURI)
    {
    }  

    public void DoShare(string LinkURL, string DefaultTitle, string DefaultSubTitle, string DefaultDescrition, string PictureURL)
    {
    }

    public void Logout(string GameUserID = "Default", string GameUserName = "Default", string RalvilorID = "Default", string ServerID = "Default")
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
