/*
 * Relays voice messages between game events and the voice server. An upload splits a
 * "file|length|channel" string, reads the local file through WWW and hands its bytes to
 * altavex.VoiceDataManager, then reports the server path with the length and channel. Downloads
 * queue server paths, skipping any already cached or queued, and Update runs one WebClient
 * transfer at a time into localDir, reporting "savePath|url" on success. The init event must come
 * first, because it sets localDir, the app info and the upload URL that the other paths use.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net;

public class VoiceRecord : Controller
{
    private DataConfigAppMasterInfo mAppInfo;
    /// <summary>
    /// Time the latest upload started, used only to log its duration; overlapping uploads overwrite
    /// it.
    /// </summary>
    private float mStartUploadTime;
    /// <summary>
    /// Set when Update starts a transfer and cleared by the completion callback; while it is set,
    /// no other transfer starts.
    /// </summary>
    private bool mIsInDownload;
    private WebClient mDownloadClient = new WebClient();
    /// <summary>
    /// Maps a downloaded server path to its local file, so repeat requests answer at once without
    /// the network.
    /// </summary>
    private Dictionary<string, string> mCacheDownloadFileList = new Dictionary<string, string>();
    /// <summary>
    /// Pending server paths; the head is the transfer in progress and is removed when it completes.
    /// </summary>
    private List<string> mDownloadList = new List<string>();
    string localDir = string.Empty;
    /// <summary>
    /// Server path and local file of the transfer in progress, read by the completion callback.
    /// </summary>
    private string mCurrentDownloadURL = string.Empty;
    private string mCurrentSavePath = string.Empty;
    private void OnEnable()
    {
        RegistEvent(GameEvent.SysEvent.EVENT_SYS_VOICERECORD_INIT, new RegistFunction(this.OnHandleInitVoiceURL));
        RegistEvent(GameEvent.SysEvent.EVENT_SYS_VOICERECORD_DOWNLOAD, new RegistFunction(this.OnHandleDownloadVoice));
        RegistEvent(GameEvent.SysEvent.EVENT_SYS_VOICERECORD_UPLOAD, new RegistFunction(this.OnHandleUploadVoice));
        RegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_TOTAL_LOGOUT, new RegistFunction(this.OnHandleLogout));
    }

    private void OnDisable()
    {
        UnRegistEvent(GameEvent.SysEvent.EVENT_SYS_VOICERECORD_INIT, new RegistFunction(this.OnHandleInitVoiceURL));
        UnRegistEvent(GameEvent.SysEvent.EVENT_SYS_VOICERECORD_DOWNLOAD, new RegistFunction(this.OnHandleDownloadVoice));
        UnRegistEvent(GameEvent.SysEvent.EVENT_SYS_VOICERECORD_UPLOAD, new RegistFunction(this.OnHandleUploadVoice));
        UnRegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_TOTAL_LOGOUT, new RegistFunction(this.OnHandleLogout));
    }

    protected object OnHandleLogout(object pSender)
    {
        // Only pending downloads are dropped and the cache is kept. If a transfer is running, its
        // completion then finds the queue empty and only resets mIsInDownload.
        mDownloadList.Clear();
        return null;
    }

    protected object OnHandleInitVoiceURL(object pSender)
    {
        localDir = VoiceChatManager.instance().localDir;
        mAppInfo = DataConfigAppMaster.Singleton().m_Info;
        // Uploads go to the platform voice URL followed by /upload.
        altavex.VoiceDataManager.Singleton().UploadVoiceTargetURL = mAppInfo.GetPlatformVoiceURL()+"/upload";
        return null;
    }

    protected object OnHandleUploadVoice(object pSender)
    {
        // Expects "file|length|channel"; fewer than three parts are logged as an error.
        string[] arrSender = ((string)pSender).Split('|');
        if (arrSender.Length < 3)
        {
            Debug.LogError("上传语音参数错误:"+pSender);
        }
        StartCoroutine(StartUploadFile(arrSender[0], arrSender[1], arrSender[2]));
        return null;
    }
    protected object OnHandleDownloadVoice(object pSender)
    {
        string strDownloadURL = (string) pSender;
        // A cached path answers at once with "savePath|url", and a path already queued is ignored,
        // so each queued path is fetched once.
        if (mCacheDownloadFileList.ContainsKey(strDownloadURL))
        {
            Debug.Log("已经下载无需重复下载:"+mCacheDownloadFileList[strDownloadURL]);
            SendEvent(GameEvent.SysEvent.EVENT_SYS_VOICERECORD_DOWNLOAD_SUCCESS, mCacheDownloadFileList[strDownloadURL]+"|"+(string)pSender);
            return null;
        }
        else if(mDownloadList.Contains(strDownloadURL))
        {
            return null;
        }
        // Null or empty paths are logged and not queued.
        if (!string.IsNullOrEmpty(strDownloadURL))
        {
            mDownloadList.Add(strDownloadURL);
        }
        else
        {
            Debug.Log("下载地址为空");
        }
        return null;
    }
    // Use this for initialization
	void Start () {
	    
	}
    
    
    private IEnumerator StartUploadFile(string FileName, string VoiceLength, string ChannelID)
    {

        if (string.IsNullOrEmpty(FileName))
        {
            Debug.Log("上传文件路径为空");
        }
        var www = new WWW("file://" + FileName);
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log("打开本地文件失败:" + www.error + "|" + FileName);
            yield break;
        }
        // Timing starts after the file is read, so the logged duration covers only the upload.
        mStartUploadTime = Time.realtimeSinceStartup;
        LogManager.Log("上传本地文件:" + FileName + "|大小为:" + www.bytes.Length);
        // The three parts are passed as extra data so the completion callback can return the
        // length and channel.
        altavex.VoiceDataManager.Singleton().StartUploadFile("Voice", www.bytes, VoiceFileUploadingDelegate, VoiceFileUploadedDelegate, FileName + "|" + VoiceLength + "|" + ChannelID);
    }

    protected void VoiceFileUploadingDelegate(WWW www, object extraData)
    {
        
    }

    /// <summary>
    /// On error the extra data is forwarded unchanged. On success the platform voice URL is removed
    /// from the reply, leaving a server-relative path; a reply of that URL plus /a.spx sends
    /// "/a.spx|length|channel".
    /// </summary>
    protected void VoiceFileUploadedDelegate(string Text, string Error, object extraData)
    {
        if (!string.IsNullOrEmpty(Error))
        {
            Debug.Log("上传失败:" + Error + "|文件为:"+  extraData);
            SendEvent(GameEvent.SysEvent.EVENT_SYS_VOICERECORD_UPLOAD_FAILED,extraData);
            return;
        }
        string[] strArray = ((string)extraData).Split('|');
        Text = Text.Replace(mAppInfo.GetPlatformVoiceURL(), string.Empty);
        LogManager.Log("上传完成花费时间:"+(Time.realtimeSinceStartup - mStartUploadTime)+"|服务器地址为"+Text);
        SendEvent(GameEvent.SysEvent.EVENT_SYS_VOICERECORD_UPLOAD_SUCCESS,Text+"|"+strArray[1]+"|"+strArray[2]);
    }

    /// <summary>
    /// Completion handler for the WebClient transfer started in Update; it drops the head of the
    /// queue, which is the transfer that just ended.
    /// </summary>
    public void VoiceFileDownloadedDelegate(object sender, AsyncCompletedEventArgs e)
    {
        if(mDownloadList.Count <= 0)
        {
            mIsInDownload = false;
            return;
        }
        
        mDownloadList.RemoveAt(0);
        // Failures report the path and are not cached, so a later request fetches it again.
        if (e != null && e.Error != null)
        {
            Debug.Log("下载失败:"+e.Error+"|下载地址为:"+mCurrentDownloadURL);
            SendEvent(GameEvent.SysEvent.EVENT_SYS_VOICERECORD_DOWNLOAD_FAILED,mCurrentDownloadURL);
            mCurrentDownloadURL = string.Empty;
            mCurrentSavePath = string.Empty;
            mIsInDownload = false;
            return;
        }
        // Successful downloads are cached so that later requests for the path skip the network.
        if (!mCacheDownloadFileList.ContainsKey(mCurrentDownloadURL))
        {
            mCacheDownloadFileList.Add(mCurrentDownloadURL,mCurrentSavePath);
        }
        Debug.Log("下载成功:" + mCurrentDownloadURL+"|本地存为:" + mCurrentSavePath);
        SendEvent(GameEvent.SysEvent.EVENT_SYS_VOICERECORD_DOWNLOAD_SUCCESS,(mCurrentSavePath + "|" + mCurrentDownloadURL));
        mIsInDownload = false;
    }


    void Update()
    {
        // Starts the next transfer only when a path is queued and neither the flag nor WebClient
        // reports a transfer in progress.
        if (mDownloadList.Count <= 0 || mIsInDownload ||  mDownloadClient.IsBusy)
        {
            return;
        }
        // localDir is joined without a separator, so it must end with one. The name is
        // milliseconds since start plus a random 0 to 999: at 12.5 s with 42 drawn, the file is
        // 12542.spx.
        string strSavePath = localDir +
                             (((UInt32) (Time.time*1000) + UnityEngine.Random.Range(0,1000)).ToString()) + ".spx";
        mIsInDownload = true;
        mCurrentDownloadURL = mDownloadList[0];
        mCurrentSavePath = strSavePath;
        LogManager.Log(mDownloadList.Count+ "|开始下载:"+mCurrentDownloadURL+"|本地存储为:"+ mCurrentSavePath);
        // Removing before adding keeps a single subscription however many downloads Update starts.
        mDownloadClient.DownloadFileCompleted -= VoiceFileDownloadedDelegate;
        mDownloadClient.DownloadFileCompleted += VoiceFileDownloadedDelegate;
        // Queued entries are paths relative to the platform voice URL, the same form that uploads
        // report.
        mDownloadClient.DownloadFileAsync(new Uri(mAppInfo.GetPlatformVoiceURL() + mCurrentDownloadURL), mCurrentSavePath);
    }
}
