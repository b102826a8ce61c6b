/*
 * Test harness for voice records. The UP button uploads a fixed local file, and the Down button
 * downloads whatever URL the last upload success returned.
 */
using UnityEngine;

public class MainTest : Controller
{
	private string mCurrentURL = string.Empty;
	void Start()
	{
		SendEvent(GameEvent.SysEvent.EVENT_SYS_VOICERECORD_INIT, null);
	}
	void OnEnable()
	{
		RegistEvent(GameEvent.SysEvent.EVENT_SYS_VOICERECORD_UPLOAD_SUCCESS, OnHandleUpLoad);
	}
	
	void OnDisable()
	{
		UnRegistEvent(GameEvent.SysEvent.EVENT_SYS_VOICERECORD_UPLOAD_SUCCESS, OnHandleUpLoad);
	}
	
	object OnHandleUpLoad(object pSender)
	{
		// Kept until the next upload success; before any success, Down sends an empty string.
		mCurrentURL = (string)pSender;
		return null;
	}
	void OnGUI()
	{
		if(GUI.Button(new Rect(0,0,80,80),"UP"))
		{
			SendEvent(GameEvent.SysEvent.EVENT_SYS_VOICERECORD_UPLOAD, "D:/BuildWork/RaceGame_4.3/Assets/Asset/Audio/Button_downgrade.mp3");
		}
		
		if(GUI.Button(new Rect(0,85,80,80),"Down"))
		{
			SendEvent(GameEvent.SysEvent.EVENT_SYS_VOICERECORD_DOWNLOAD, mCurrentURL);
		}
	}
}
