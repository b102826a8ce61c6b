/*
 * Test harness for recorded paths. After loading, it initializes the voice record and record path
 * systems and requests one fixed path file; the success handler decompresses the data and logs its
 * count.
 */
using UnityEngine;
using System.Collections;

public class MainTestCompress : Controller
{
	// Use this for initialization
	IEnumerator Start ()
	{
		yield return StartCoroutine(LoadProgressManager.Singleton().StartLoadSyn());
		SendEvent(GameEvent.SysEvent.EVENT_SYS_VOICERECORD_INIT, null);
		SendEvent(GameEvent.SysEvent.EVENT_SYS_RECORDPATH_INIT);
		float tmpA = Time.realtimeSinceStartup;
		DataPathRecord.Singleton().DownloadRecordPath("/s1/2fe7d90b-6cde-4eba-9707-740ea8d95259.dat");
	}
	
	void OnEnable()
	{
		RegistEvent(GameEvent.SysEvent.EVENT_SYS_RECORDPATH_DOWNLOAD_SUCCESS, OnHandleUploadSuccess);
	}
	
	void OnDisable()
	{
		UnRegistEvent(GameEvent.SysEvent.EVENT_SYS_RECORDPATH_DOWNLOAD_SUCCESS, OnHandleUploadSuccess);
	}
	
	
	object OnHandleUploadSuccess(object pSender)
	{
	
		// Only the first '|'-separated field of the payload is passed to DecompressData.
		string[] tmpList = ((string)pSender).Split('|');
		
		DataPathRecord.Singleton().DecompressData(tmpList[0]);
		Debug.Log(DataPathRecord.Singleton().mData.DataCount);
		return null;
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
