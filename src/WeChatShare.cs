/*
 * Captures the screen for sharing and cleans up saved images. A start-share event names a file and
 * runs a coroutine that reads the rendered frame into a texture, encodes it, writes it under the
 * ScreenShot folder and then shows the UIShare view. URL and local-image share events pass a path
 * to SDKGoogleHKManager, and the end-share event deletes all saved screenshots.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class WeChatShare : Controller
{
	/// <summary>
	/// Last captured texture, set before encoding so CaptureFinish can hand it to the UIShare view.
	/// </summary>
	private Texture2D _shareTexture;

	/// <summary>
	/// Set by GenerateFilename and read by the capture coroutine when it writes the file, so it
	/// must be set first.
	/// </summary>
	private string _fileName;

	public WeChatShare()
	{

	}

	protected void OnEnable()
	{
		// Every handler registered here is removed in OnDisable, so a disabled component gets no
		// share events.
		RegistEvent(GameEvent.SysEvent.EVENT_SYS_STAR_SHARE, OnHandleScreenShot);
		RegistEvent(GameEvent.SysEvent.EVENT_SYS_WECHAT_SHARE_SCREENSHOT, OnHandleShareScreenShotToWeChat);
		RegistEvent(GameEvent.SysEvent.EVENT_SYS_WECHAT_SHARE_LOCA, OnHandleShareLocaImageToWeChat);
		RegistEvent(GameEvent.SysEvent.EVENT_SYS_WECHAT_SHARE_URL, OnHandleShareURLToWeChat);
		RegistEvent(GameEvent.SysEvent.EVENT_SYS_OVER_SHARE, OnHandleClearAllScreenShot);
	}
	
	protected void OnDisable()
	{
		UnRegistEvent(GameEvent.SysEvent.EVENT_SYS_STAR_SHARE, OnHandleScreenShot);
		UnRegistEvent(GameEvent.SysEvent.EVENT_SYS_WECHAT_SHARE_SCREENSHOT, OnHandleShareScreenShotToWeChat);
        UnRegistEvent(GameEvent.SysEvent.EVENT_SYS_WECHAT_SHARE_LOCA, OnHandleShareLocaImageToWeChat);
		UnRegistEvent(GameEvent.SysEvent.EVENT_SYS_WECHAT_SHARE_URL, OnHandleShareURLToWeChat);
		UnRegistEvent(GameEvent.SysEvent.EVENT_SYS_OVER_SHARE, OnHandleClearAllScreenShot);
	}

	private object OnHandleScreenShot( object arg )
	{
		GenerateFilename();

		ScreenShotJPG();

		return null;
	}

	private object OnHandleShareScreenShotToWeChat( object arg )
	{ 
		return null;
	}

	private object OnHandleShareURLToWeChat( object pSender )
	{
		object[] param = pSender as object[];
		
		// pSender must be an object array of at least two items, and only the first, the path, is
		// used.
		if (param == null || param.Length < 2)
		{
			LogManager.LogError("分享参数错误");
			return null;
		}		

		LogManager.Log("OnHandleShareURLToWeChat path="+param[0]);

		SDKGoogleHKManager.Singleton().FBShare((string)param[0]);

		return null;
	}

	private object OnHandleShareLocaImageToWeChat( object pSender )
	{
		object[] param = pSender as object[];
		
		if (param == null || param.Length < 2)
		{
			LogManager.LogError("分享参数错误");
			return null;
		}		

		LogManager.Log("OnHandleShareLocaImageToWeChat path="+param[0]);

		SDKGoogleHKManager.Singleton().FBShare((string)param[0]);
		
		return null;
	}

	private object OnHandleClearAllScreenShot( object arg )
	{		
		clearAllScreenShot();
		
		return null;
	}
	
	/// <summary>
	/// Removes only files directly inside the folder and leaves subfolders.
	/// </summary>
	private void clearAllScreenShot()
	{
		string path = ScreenShotRootPath();
		
		if (Directory.Exists(path))
		{
			string[] files = Directory.GetFiles(path);
			
			for (int i=0;i<files.Length;i++)
			{
				LogManager.Log("delete flie:"+files[i]);
				
				File.Delete(files[i]);
			}
			
		}
		
	}


	private void CaptureFinish()
	{
		SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UIShareLogo");
		SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, new ShowUIInfo("UIShare", _shareTexture));
	}
	
	public void GenerateFilename()
	{
		// Uses whole seconds since startup, so two captures in the same second get the same name
		// and the second overwrites the first: 12.7 seconds gives ScreenShot12.
		int index = (int)Time.realtimeSinceStartup;
		_fileName = "ScreenShot" + index;
		LogManager.Log("generate pic:" + _fileName);
	}
	
	public static string ScreenShotRootPath()
	{
		string path = null;
		
		if (Application.platform == RuntimePlatform.IPhonePlayer
		    || Application.platform == RuntimePlatform.Android)
		{
			path = Application.persistentDataPath + "/ScreenShot";
		}
		else
		{
			path = Application.dataPath + "/ScreenShot";
		}

		// The folder is created on demand, so callers always get an existing directory.
		if (!Directory.Exists (path))
		{
			LogManager.Log("Path:"+path+" Exist , So Create it");
			Directory.CreateDirectory(path);
		}
		return path;
	}
	
	public static string ScreenShotPathByName( string vString)
	{
		string screenshot = ScreenShotRootPath()+"/"+vString;
		LogManager.Log("ScreenShotPathByName:"+screenshot);
		return screenshot;
	}
	
	private void ScreenShotJPG()
	{
		StartCoroutine(CaptureScreenshotJPG(new Rect(0, 0, Screen.width, Screen.height)));
	}
	
	private IEnumerator CaptureScreenshotJPG(Rect rect)
	{
		// Waiting for the end of the frame lets ReadPixels read the fully rendered frame.
		yield return new WaitForEndOfFrame ();
		
		TextureFormat aTextureFormat = TextureFormat.RGB24;
		
		
		Texture2D screenShot = new Texture2D((int)rect.width, (int)rect.height, aTextureFormat, false);
		
		screenShot.ReadPixels(rect, 0, 0);
		
		screenShot.Apply();
		
		_shareTexture = screenShot;
		
		JPGEncoder encoder = new JPGEncoder(screenShot,100);
		
		encoder.doEncoding();
		
		// The coroutine yields one frame at a time until the encoder reports it is done.
		while (!encoder.isDone)
		{
			yield return null;
			
		}
		
		string filename = ScreenShotPathByName(_fileName + ".png");
		
		File.WriteAllBytes(filename, encoder.GetBytes());
		
		LogManager.Log(string.Format("截屏了一张图片: {0}", filename));
		
		// CaptureFinish runs 0.2 seconds after the file is written, hiding the logo view and
		// showing the share view.
		Invoke("CaptureFinish",0.2f);
	}
}
