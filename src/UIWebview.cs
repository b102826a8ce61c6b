using UnityEngine;

public class UIWebview : UIBase
{
	#region UI control
	
	public void OnClickClose()
	{
		// Hides this page (the announcement web view or the FAQ page "UIAnnouncement"), then asks
		// the manager for the next queued page. If none is left, the manager records today and closes.
		SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI,name);

		SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UIWebView, null);
	}

	#endregion
}
