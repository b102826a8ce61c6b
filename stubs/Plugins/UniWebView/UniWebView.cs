// Stand-in for the UniWebView web-view plug-in's view component. It uses the plug-in's message and inset
// types that the project carries in its own sources (UniWebViewMessage, UniWebViewEdgeInsets), so this
// file is compiled with the game, not in Plugins.csproj. There is no screen to show pages on: a load
// finishes on the next frame, successful for an absolute http(s) url, and Show/Hide only keep the state.
using System;
using UnityEngine;

public enum UniWebViewOrientation
{
    Portrait,
    LandScape,
}

public class UniWebView : MonoBehaviour
{
    public delegate void LoadCompleteDelegate(UniWebView webView, bool success, string errorMessage);

    public delegate void ReceivedMessageDelegate(UniWebView webView, UniWebViewMessage message);

    public delegate bool WebViewShouldCloseDelegate(UniWebView webView);

    public delegate UniWebViewEdgeInsets InsetsForScreenOrientationDelegate(UniWebView webView, UniWebViewOrientation orientation);

    public event LoadCompleteDelegate OnLoadComplete;

    public event ReceivedMessageDelegate OnReceivedMessage;

    public event WebViewShouldCloseDelegate OnWebViewShouldClose;

    public event InsetsForScreenOrientationDelegate InsetsForScreenOreitation;

    public string url;

    string m_LoadingUrl;
    bool m_Visible;

    public void Load()
    {
        m_LoadingUrl = url ?? "";
    }

    public void Show()
    {
        m_Visible = true;
    }

    public void Hide()
    {
        m_Visible = false;
    }

    public void GoBack()
    {
    }

    public void GoForward()
    {
    }

    public void CleanCache()
    {
    }

    public void CleanCookie()
    {
    }

    void Update()
    {
        if (m_LoadingUrl == null)
        {
            return;
        }
        string loaded = m_LoadingUrl;
        m_LoadingUrl = null;
        Uri uri;
        bool ok = Uri.TryCreate(loaded, UriKind.Absolute, out uri) && (uri.Scheme == "http" || uri.Scheme == "https");
        if (OnLoadComplete != null)
        {
            OnLoadComplete(this, ok, ok ? null : "Cannot load url: " + loaded);
        }
    }
}
