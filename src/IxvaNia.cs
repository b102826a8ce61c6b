/*
 * Hosts one UniWebView on this GameObject and loads the URL in the static currWebURL when Start
 * runs. The view is created, and its event handlers attached, only when the GameObject has no
 * UniWebView component yet. A successful load shows the view. A failed load retries once and then
 * logs. A page can send a "close" message that hides and destroys the view and detaches the
 * handlers. The insets callback fits the view to the screen rectangle marked by pos1 and pos2.
 */
using UnityEngine;

public class IxvaNia : Controller {
	public GameObject pos1;
	public GameObject pos2;
	private UniWebView _webView;
	/// <summary>
	/// Set by the one retry after a failed load and cleared by any successful load, so each run of
	/// failures gets exactly one reload before logging.
	/// </summary>
	private bool _reloadedAfterFailure;
	/// <summary>
	/// Static and read only in Start, so it must hold the URL before this component starts;
	/// WebViewManager sets it before raising the event that opens the page.
	/// </summary>
	public static string currWebURL;
	

	// Use this for initialization
	void Start () {
		_webView = GetComponent<UniWebView>();
		
		if (_webView == null) {
			_webView = gameObject.AddComponent<UniWebView>();
			
			_webView.OnReceivedMessage += OnReceivedMessage;
			_webView.OnLoadComplete += OnLoadComplete;
			_webView.OnWebViewShouldClose += OnWebViewShouldClose;
			
			_webView.InsetsForScreenOreitation += InsetsForScreenOreitation;
		}
		// _webView is non-null here in both branches, because it is either found or just added.
		LoadWebByURL(currWebURL);
	}

	public void LoadWebByURL(string webURL)
	{
		_webView.url = webURL;
		_webView.Load();
	}

	protected void OnLoadComplete(UniWebView webView, bool success, string errorMessage) {
		if (success) {
			_reloadedAfterFailure = false;
			webView.Show();
		} else if (!_reloadedAfterFailure) {
			// A failed load reloads the same url once.
			_reloadedAfterFailure = true;
			_webView.Load();
		} else {
			LogManager.Log("load failed" + errorMessage);
		}
	}

	public void OnGoBack() {
		_webView.GoBack();
	}
	public void OnGoForward() {
		_webView.GoForward();
	}

	protected void OnReceivedMessage(UniWebView webView, UniWebViewMessage message) {
		LogManager.Log("rawMessage" + message.rawMessage);
		LogManager.Log("path" + message.path);

		if (string.Equals(message.path, "jump"))
		{
			LogManager.Log("jump path" + message.path);
		}
		else if(string.Equals(message.path, "close"))
		{
			webView.Hide();
			
			// Once the component is destroyed, the handlers are detached and the field is cleared,
			// so no further callbacks reach this controller.
			Destroy(webView);
			
			webView.OnReceivedMessage -= OnReceivedMessage;
			webView.OnLoadComplete -= OnLoadComplete;
			webView.OnWebViewShouldClose -= OnWebViewShouldClose;
			
			webView.InsetsForScreenOreitation -= InsetsForScreenOreitation;
			_webView = null;
		}
	}

	protected bool OnWebViewShouldClose(UniWebView webView) {
		// Only the view owned by this controller is affected: its cache and cookies are cleared
		// and true lets it close. Any other view gets false.
		if (webView == _webView) {
			_webView.CleanCache();
			_webView.CleanCookie();
			_webView = null;
			return true;
		}
		return false;
	}

	protected UniWebViewEdgeInsets InsetsForScreenOreitation(UniWebView webView, UniWebViewOrientation orientation) {
		// pos1 marks the top-left corner and pos2 the bottom edge, both in camera screen pixels
		// where y grows upward. With pixelHeight 1334, pos1 at (40, 1200) and pos2.y 100, the
		// insets are top 134, left 40, bottom 100 and right 40. pos2.x is not used.
		Vector3 pos_1 = NGUITools.FindCameraForLayer(gameObject.layer).WorldToScreenPoint(pos1.transform.position);
		Vector3 pos_2 = NGUITools.FindCameraForLayer(gameObject.layer).WorldToScreenPoint(pos2.transform.position);

		int heightMargin_top = (int)(NGUITools.FindCameraForLayer(gameObject.layer).pixelHeight - pos_1.y);
		int heightMargin_bottom = (int)pos_2.y;
		int widthMargin = (int)pos_1.x;
		
		if (orientation == UniWebViewOrientation.Portrait) {
			LogManager.Log("InsetsForScreenOreitation Portrait");
			// The arguments are in top, left, bottom, right order. Both orientations put widthMargin in
			// left and right.
			return new UniWebViewEdgeInsets(heightMargin_top, widthMargin, heightMargin_bottom, widthMargin);
		} else {
			LogManager.Log("InsetsForScreenOreitation LandScape");
			return new UniWebViewEdgeInsets(heightMargin_top, widthMargin, heightMargin_bottom, widthMargin);
		}
	}
}
