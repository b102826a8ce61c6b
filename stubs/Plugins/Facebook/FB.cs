// Stand-in for the Facebook SDK for Unity. The SDK initialises, but there is no Facebook app to sign in
// with: Login and Feed answer with an error and nobody is signed in.
using System.Collections.Generic;

public delegate void InitDelegate();

public delegate void HideUnityDelegate(bool isUnityShown);

public delegate void FacebookDelegate(FBResult result);

/// <summary>
/// Answer of a Facebook call: Error is null on success.
/// </summary>
public class FBResult
{
    public string Error;
    public string Text;

    public FBResult(string text, string error)
    {
        Text = text;
        Error = error;
    }
}

public static class FB
{
    const string NotAvailable = "Facebook is not available";

    public static bool IsLoggedIn
    {
        get { return false; }
    }

    public static string UserId
    {
        get { return ""; }
    }

    public static string AccessToken
    {
        get { return ""; }
    }

    public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
    {
        if (onInitComplete != null)
        {
            onInitComplete();
        }
    }

    public static void Login(string scope = "", FacebookDelegate callback = null)
    {
        if (callback != null)
        {
            callback(new FBResult("", NotAvailable));
        }
    }

    public static void Logout()
    {
    }

    public static void Feed(
        string toId = "",
        string link = "",
        string linkName = "",
        string linkCaption = "",
        string linkDescription = "",
        string picture = "",
        string mediaSource = "",
        string actionName = "",
        string actionLink = "",
        string reference = "",
        Dictionary<string, string[]> properties = null,
        FacebookDelegate callback = null)
    {
        if (callback != null)
        {
            callback(new FBResult("", NotAvailable));
        }
    }

    /// <summary>
    /// App analytics events; with no Facebook app they are dropped.
    /// </summary>
    public static class AppEvents
    {
        public static void LogEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
        }

        public static void LogPurchase(float logPurchase, string currency = "USD", Dictionary<string, object> parameters = null)
        {
        }
    }
}
