/*
 * Fetches a web page on request, extracts the text between a start marker and an end marker, and
 * broadcasts it as the gate IP. A request event triggers the GET, and the callback parses the
 * reply and sends the reply event.
 */
using UnityEngine;

public class GateIPRequest : Controller
{
    string GetOutIPRequestURL = "http://www.ip.cn/";
    private string GetOutIPStarter = "<code>";
    private string GetOutIPEnder = "</code>";

	public GateIPRequest()
    {
    }

	void Start()
    {
	}

    /// <summary>
    /// The handler is active only while the component is enabled, and it is unregistered on
    /// disable.
    /// </summary>
    private void OnEnable()
    {
        RegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_GATE_IP_REQ, OnHandleGateIPRequest);
    }

    private void OnDisable()
    {
        UnRegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_GATE_IP_REQ, OnHandleGateIPRequest);
    }

    /// <summary>
    /// A string argument replaces only the URL. A string array must hold URL, start marker and end
    /// marker in that order. Any other argument reuses the last settings. The settings persist for
    /// later requests.
    /// </summary>
    private object OnHandleGateIPRequest(object arg)
    {
        if (arg is string)
        {
            GetOutIPRequestURL = arg as string;
        }
        else if (arg is string[])
        {
            string[] arr = arg as string[];
            GetOutIPRequestURL = arr[0];
            GetOutIPStarter = arr[1];
            GetOutIPEnder = arr[2];
        }
        HttpRequest.Singleton().GET(GetOutIPRequestURL, GateIPRequestCB);
        return null;
    }

    public void GateIPRequestCB(string url, string error, string reply, object userData)
    {
        // A failed request or empty reply is logged and no reply event is sent.
        if (error != null || reply == string.Empty)
        {
            LogManager.LogError(error);
            return;
        }
        // With reply "x<code>abc</code>" the start marker is at 1, the text starts at 7 and the
        // end marker is at 10, so "abc" is extracted. An end marker before the start marker fails
        // the check.
        int starterPos = reply.IndexOf(GetOutIPStarter);
        int starterIndex = starterPos + GetOutIPStarter.Length;
        int enderIndex = reply.IndexOf(GetOutIPEnder);
        if (starterPos < 0 || enderIndex < starterIndex)
        {
            LogManager.LogError("gate ip reply has no address");
            return;
        }
        string tmpStr = reply.Substring(starterIndex, enderIndex - starterIndex);
        LogManager.Log("gate ip:" + tmpStr);
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_GATE_IP_REP, tmpStr);
    }
}
