using System;
using System.Collections.Generic;
using System.Net.Http;
using UnityEngine;

/// <summary>
/// HTTP GET/POST for the portals and web services. Requests run in the background; the callback
/// is called from Update, on the main thread, with error null and the reply text on success, or
/// with the error text and an empty reply on failure (no answer, or a status other than 2xx).
/// userData is handed back unchanged.
/// </summary>
public class HttpRequest : Controller
{
    public delegate void GETCB(string url, string error, string reply, object userData);
    public delegate void POSTCB(string url, Dictionary<string, string> data, string error, string reply, object userData);

    private static HttpRequest m_Instance = null;
    private static HttpClient m_Client = new HttpClient();

    /// <summary>
    /// Finished requests waiting for the next Update; filled from worker threads.
    /// </summary>
    private Queue<Action> m_Finished = new Queue<Action>();

    /// <summary>
    /// Returns null until Awake has run.
    /// </summary>
    public static HttpRequest Singleton()
    {
        return m_Instance;
    }

    void Awake()
    {
        m_Instance = this;
    }

    public static void Start(string vURL, GETCB vCallBack, object vUserData)
    {
        Singleton().GET(vURL, vCallBack, vUserData);
    }

    public void GET(string vURL, GETCB vCallBack, object vUserData = null)
    {
        Send(vURL, null, delegate(string vError, string vReply)
        {
            if (vCallBack != null)
            {
                vCallBack(vURL, vError, vReply, vUserData);
            }
        });
    }

    /// <summary>
    /// Posts vData as a form (application/x-www-form-urlencoded).
    /// </summary>
    public void POST(string vURL, Dictionary<string, string> vData, POSTCB vCallBack, object vUserData = null)
    {
        Send(vURL, vData ?? new Dictionary<string, string>(), delegate(string vError, string vReply)
        {
            if (vCallBack != null)
            {
                vCallBack(vURL, vData, vError, vReply, vUserData);
            }
        });
    }

    private async void Send(string vURL, Dictionary<string, string> vForm, Action<string, string> vDone)
    {
        string vError = null;
        string vReply = string.Empty;
        try
        {
            HttpResponseMessage vResponse;
            if (vForm == null)
            {
                vResponse = await m_Client.GetAsync(vURL).ConfigureAwait(false);
            }
            else
            {
                vResponse = await m_Client.PostAsync(vURL, new FormUrlEncodedContent(vForm)).ConfigureAwait(false);
            }
            string vText = await vResponse.Content.ReadAsStringAsync().ConfigureAwait(false);
            if (vResponse.IsSuccessStatusCode)
            {
                vReply = vText;
            }
            else
            {
                vError = (int)vResponse.StatusCode + " " + vResponse.ReasonPhrase;
            }
        }
        catch (Exception e)
        {
            vError = e.Message;
        }
        lock (m_Finished)
        {
            m_Finished.Enqueue(delegate { vDone(vError, vReply); });
        }
    }

    void Update()
    {
        while (true)
        {
            Action vDone;
            lock (m_Finished)
            {
                if (m_Finished.Count == 0)
                {
                    return;
                }
                vDone = m_Finished.Dequeue();
            }
            vDone();
        }
    }
}
