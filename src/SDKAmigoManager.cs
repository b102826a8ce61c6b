/*
 * SDKAmigoManager is a controller that makes the instance on which Awake runs reachable through
 * the static Singleton accessor. Singleton returns null before any instance has awoken, and
 * returns the most recently awoken one afterwards.
 */
using UnityEngine;
using System.Xml.Serialization;

public class SDKAmigoManager : Controller
{
    private static SDKAmigoManager m_Interface;

    public static SDKAmigoManager Singleton()
    {
        return m_Interface;
    }

    void Awake()
    {
        m_Interface = this;
    }

    void OnEnable() { }

    void OnDisable() { }

    void Start() { }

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

    object OnHandleLoginResult(object pSender)
    {
        return null;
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
