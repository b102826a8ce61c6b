using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A <b>UniWebViewMessage</b> instance represents a payload of defined message from a web view loaded web content.
/// 
/// When a web content is loaded, it can invoke an <b>uniwebview://</b> scheme request under your control. If no one handles the load process, the view will simply be redirected (Along with some <a href="https://developer.mozilla.org/en-US/docs/Web/HTTP/Status#3xx_Redirection">redirect</a> process). But with Unity, C# and UniWebView, we can make things more interesting -- we can handle these messages and then let the web content to run our process, to make really three-way communication, while in fact not really need that in most cases.
/// 
/// The class is a <a href="http://msdn.microsoft.com/en-us/library/aa288471(VS.71).aspx">struct</a> type and created per request. It only contains none-writable properties so that m't need to worry about the modification of the value.
/// 
/// However, since it is a struct, it can not be <a href="http://docs.unity3d.com/ScriptReference/Object-operator_eq_eq.html">compared</a> by reference.
/// 
/// To learn more about how to use URL Scheme, check the <b>README</b> file in the package. (Check Usage -> Advanced Usage sections)
/// </summary>
public struct UniWebViewMessage
{
	/// <summary>
	/// Initializes a new instance of the <see cref="UniWebViewMessage"/> struct. This method is called from the plugin.
	/// </summary>
	/// <param name="rawMessage">Raw message.</param>
	public UniWebViewMessage(string rawMessage) : this() {
		this.rawMessage = rawMessage;
		
		// Input without "://" gives one part. An error is logged and scheme, path and args stay
		// null.
		string[] parts1 = rawMessage.Split(new string[]{"://"}, System.StringSplitOptions.None);
		if (parts1.Length >= 2) {
			scheme = parts1[0];

			string pathRaw = string.Empty;
			for(int i = 1; i < parts1.Length; i ++) {
				pathRaw += parts1[i];
			}

			// Only the text between the first and second '?' is parsed. In "close?a=1?b=2", only
			// a=1 is read.
			string[] parts2 = pathRaw.Split(new char[]{'?'});
			path = parts2[0];
			args = new Dictionary<string, string>();

			if (parts2.Length > 1) {
				string[] keyValues = parts2[1].Split(new char[]{'&'});
				foreach (string item in keyValues) {
					// Items without '=' are skipped. In "k=a=b" the value is "a". A repeated key
					// keeps its last value.
					string[] pair = item.Split(new char[]{'='});
					if (pair.Length > 1) {
						args[pair[0]] = WWW.UnEscapeURL(pair[1]);
					}
				}
			} 
			
		} else {
			Debug.LogError ("Bad url scheme. Can not be parsed to UniWebViewMessage: " + rawMessage);
		}
	}
	
	/// <value>
	/// The raw message string, the whole url, passed here.
	/// </value>
	/// <description>
	/// The synchronous return value of <code>stringByEvaluateJavaScriptFromString:</code> method.
	/// </description>
	public string rawMessage { get; private set; }
	
	/// <value>
	/// The URL scheme. It should be <b>uniwebview</b> always.
	/// </value>
	/// <description>
	/// Each message should contain an url. The url starts with the format of a uniwebview://action URL. The "uniwebview" is the scheme and "action" is the path.
	/// </description>
	public string scheme { get; private set; }
	
	/// <value>
	/// The path of the URL.
	/// </value>
	/// <description>
	/// The path is the action needed taken on your native code. If you call uniWebView.AddUrlScheme("youraction"), the path here should be youraction when triggered.
	/// </description>
	public string path { get; private set; }

	/// <value>
	/// Arguments within the URL.
	/// </value>
	/// <description>
	/// A URL can contains query string just like a web service call. You can read the arguments and send any data you need to send in JavaScript.
	/// <b>CAUTION: The key and value here are URL escaped so you'll need to <a href="http://docs.unity3d.com/ScriptReference/WWW.UnEscapeURL.html">UnEscapeURL</a> to get the original string.</b>
	/// </description>
	public Dictionary<string, string> args { get; private set; }
}
