/*
 * Editor test component. The GetGateIP context-menu entry subscribes to the gate IP reply and
 * sends a request carrying the app master's outward-IP request URL, starter and ender strings; the
 * reply handler keeps the answer in ip.
 */
using UnityEngine;
using Debug = UnityEngine.Debug;

public class Test : Controller
{
    public Texture2D IconImage;
    public int tmp;
    public string ip;
    void Start()
    {
    }

	void OnGUI()
    {
	}

    void Update()
    {
        
    }

    [ContextMenu("GetGateIP")]
    void GetGateIP()
    {
        // The handler is registered before sending so the reply has a receiver; each use of the
        // menu entry registers again.
        RegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_GATE_IP_REP, OnHandleGateIPRep);
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_GATE_IP_REQ,
              new string[]
                  {
                      DataConfigAppMaster.Singleton().m_Info.GetOutIPRequestURL, DataConfigAppMaster.Singleton().m_Info.GetOutIPStarter,
                      DataConfigAppMaster.Singleton().m_Info.GetOutIPEnder
           });
    }
    /// <summary>
    /// An argument that is not a string leaves ip null.
    /// </summary>
    object OnHandleGateIPRep(object arg)
    {
        ip = arg as string;
        return null;
    }
    [ContextMenu("test")]
    void test()
    {
        Test test = null;

        Debug.Log(test.tmp);
    }
}
