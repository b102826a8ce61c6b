/*
 * Moves recorded path data between the client and a remote voice store in response to system
 * events. Uploads pass the raw bytes to the voice data manager and report the relative server
 * path. Downloads are queued by relative path and run one at a time from Update through a single
 * WebClient into a generated file under localDir. The init event must arrive before any download,
 * because it supplies localDir and the app info that holds the voice URL base. Completed downloads
 * are cached by path, so a repeated request is answered at once with the same "savePath|path"
 * success message.
 */
using System;
using System.ComponentModel;
using System.Net;
using UnityEngine;

public class DataUpload : Controller
{
    /// <summary>
    /// Maps a downloaded relative path to the local file it was saved to.
    /// </summary>
    private System.Collections.Generic.Dictionary<string, string> mCacheDownloadFileList = new System.Collections.Generic.Dictionary<string, string>();
    /// <summary>
    /// Pending relative paths; the head is the one being downloaded, and it is removed only after
    /// success or the final failed attempt.
    /// </summary>
    private System.Collections.Generic.List<string> mDownloadList = new System.Collections.Generic.List<string>();
    private DataConfigAppMasterInfo mAppInfo;
    private string mCurrentDownloadURL = string.Empty;
    private string mCurrentSavePath = string.Empty;
    private WebClient mDownloadClient = new WebClient();
    private bool mIsInDownload;
    private float mStartUploadTime;
    /// <summary>
    /// Attempts left for the current download; it is reset to 2 whenever a path is queued.
    /// </summary>
    private int mTryTimes;
    private string localDir = string.Empty;

    private void OnDisable()
    {
        base.UnRegistEvent(GameEvent.SysEvent.EVENT_SYS_RECORDPATH_INIT, new RegistFunction(OnHandleInitPathRecord));
        base.UnRegistEvent(GameEvent.SysEvent.EVENT_SYS_RECORDPATH_DOWNLOAD, new RegistFunction(OnHandleDownloadPath));
        base.UnRegistEvent(GameEvent.SysEvent.EVENT_SYS_RECORDPATH_UPLOAD, new RegistFunction(OnHandleUploadPath));
        base.UnRegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_TOTAL_LOGOUT, new RegistFunction(OnHandleLogout));
    }

    private void OnEnable()
    {
        base.RegistEvent(GameEvent.SysEvent.EVENT_SYS_RECORDPATH_INIT, new RegistFunction(OnHandleInitPathRecord));
        base.RegistEvent(GameEvent.SysEvent.EVENT_SYS_RECORDPATH_DOWNLOAD, new RegistFunction(OnHandleDownloadPath));
        base.RegistEvent(GameEvent.SysEvent.EVENT_SYS_RECORDPATH_UPLOAD, new RegistFunction(OnHandleUploadPath));
        base.RegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_TOTAL_LOGOUT, new RegistFunction(OnHandleLogout));
    }

    protected object OnHandleLogout(object pSender)
    {
        // Only the pending queue is cleared; cached downloads stay valid.
        this.mDownloadList.Clear();
        return null;
    }

    protected object OnHandleInitPathRecord(object pSender)
    {
        this.localDir = VoiceChatManager.instance().localDir;
        this.mAppInfo = DataConfigAppMaster.Singleton().m_Info;
        return null;
    }

    protected object OnHandleUploadPath(object pSender)
    {
        byte[] bytes = (byte[]) pSender;
        // The empty-data check only logs; the call below is still made.
        if (bytes.Length <= 0)
        {
            Debug.LogError("上传数据错误:" + pSender);
        }
        this.StartUploadFile(bytes);
        return null;
    }

    protected object OnHandleDownloadPath(object pSender)
    {
        string path = (string) pSender;
        // A path that was already fetched is answered from the cache with the same "savePath|path"
        // format as a fresh success.
        if (this.mCacheDownloadFileList.ContainsKey(path))
        {
            Debug.Log("已经下载无需重复下载:" + this.mCacheDownloadFileList[path]);
            base.SendEvent(GameEvent.SysEvent.EVENT_SYS_RECORDPATH_DOWNLOAD_SUCCESS, this.mCacheDownloadFileList[path] + "|" + ((string) pSender));
            return null;
        }
        // A path already waiting in the queue is not added a second time.
        if (this.mDownloadList.Contains(path))
        {
            return null;
        }
        if (!string.IsNullOrEmpty(path))
        {
            this.mTryTimes = 2;
            this.mDownloadList.Add(path);
        }
        else
        {
            Debug.Log("下载地址为空");
            base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT", true), Localization.Get("WorldLeague_0", true), new string[] { Localization.Get("UITIP_SUBMIT", true) }, null, null, null, true, true));
        }
        return null;
    }

    /// <summary>
    /// Runs when the WebClient finishes. If the queue was emptied in the meantime, such as by
    /// logout, the result is ignored.
    /// </summary>
    public void PathFileDownloadedDelegate(object sender, AsyncCompletedEventArgs e)
    {
        this.mIsInDownload = false;
        // With 2 attempts, the first failure leaves 1 and the download is retried, while the
        // second leaves 0 and the path is dropped, so each path gets two tries.
        this.mTryTimes--;
        if (this.mDownloadList.Count > 0)
        {
            if ((e != null) && ((e.Error != null)))
            {
                if (this.mTryTimes > 0)
                {
                    if (this.mDownloadClient != null)
                    {
                        // The failed client is replaced and the path stays at the head of the
                        // queue, so the next Update starts the retry.
                        this.mDownloadClient.Dispose();
                    }
                    this.mDownloadClient = new WebClient();
                }
                else
                {
                    this.mDownloadList.RemoveAt(0);
                    Debug.Log(string.Concat(new object[] { "下载失败:", e.Error, "|下载地址为:", this.mCurrentDownloadURL, "|本地存为:", this.mCurrentSavePath }));
                    base.SendEvent(GameEvent.SysEvent.EVENT_SYS_RECORDPATH_DOWNLOAD_FAILED, this.mCurrentDownloadURL);
                    this.mCurrentDownloadURL = string.Empty;
                    this.mCurrentSavePath = string.Empty;
                }
            }
            else
            {
                this.mDownloadList.RemoveAt(0);
                if (!this.mCacheDownloadFileList.ContainsKey(this.mCurrentDownloadURL))
                {
                    this.mCacheDownloadFileList.Add(this.mCurrentDownloadURL, this.mCurrentSavePath);
                }
                Debug.Log("下载成功:" + this.mCurrentDownloadURL + "|本地存为:" + this.mCurrentSavePath);
                base.SendEvent(GameEvent.SysEvent.EVENT_SYS_RECORDPATH_DOWNLOAD_SUCCESS, this.mCurrentSavePath + "|" + this.mCurrentDownloadURL);
            }
        }
    }

    protected void PathFileUploadedDelegate(string Text, string Error, object extraData)
    {
        if (!string.IsNullOrEmpty(Error))
        {
            Debug.Log("上传失败:" + Error);
            base.SendEvent(GameEvent.SysEvent.EVENT_SYS_RECORDPATH_UPLOAD_FAILED, extraData);
        }
        else
        {
            // The voice URL base is stripped from the reply, so listeners receive the same
            // relative path that a download later prepends the base to.
            Text = Text.Replace(this.mAppInfo.GetPlatformVoiceURL(), string.Empty);
            Debug.Log("上传完成花费时间:" + (Time.realtimeSinceStartup - this.mStartUploadTime) + "|服务器地址为" + Text);
            base.SendEvent(GameEvent.SysEvent.EVENT_SYS_RECORDPATH_UPLOAD_SUCCESS, Text);
        }
    }

    protected void PathFileUploadingDelegate(WWW www, object extraData)
    {
    }

    private void StartUploadFile(byte[] Data)
    {
        this.mStartUploadTime = Time.realtimeSinceStartup;
        LogManager.Log("上传文件大小为:" + Data.Length);
        // Upload progress is ignored; only completion reaches PathFileUploadedDelegate, which
        // reports success or failure by event.
        altavex.VoiceDataManager.Singleton().StartUploadFile("Path", Data, new altavex.VoiceDataManager.VoiceFileUploadingDelegate(this.PathFileUploadingDelegate), new altavex.VoiceDataManager.VoiceFileUploadedDelegate(this.PathFileUploadedDelegate), null);
    }

    private void Start()
    {
    }

    private void Update()
    {
        // mIsInDownload keeps the single WebClient to one transfer at a time.
        if ((this.mDownloadList.Count > 0) && !this.mIsInDownload)
        {
            // The file name is localDir plus an integer, e.g. a time of 1.5 s gives 15000, and a
            // random 1234 makes 16234.
            string fileNmae = this.localDir + ((uint) (UnityEngine.Time.time * 10000f) + UnityEngine.Random.Range(0, 0x2710)).ToString();
            this.mIsInDownload = true;
            this.mCurrentDownloadURL = this.mDownloadList[0];
            this.mCurrentSavePath = fileNmae;
            LogManager.Log(this.mDownloadList.Count + "|开始下载:" + this.mCurrentDownloadURL + "|本地存储为:" + this.mCurrentSavePath);
            // Removing the handler before adding it keeps exactly one subscription on a client
            // that has been reused.
            this.mDownloadClient.DownloadFileCompleted -= new AsyncCompletedEventHandler(this.PathFileDownloadedDelegate);
            this.mDownloadClient.DownloadFileCompleted += new AsyncCompletedEventHandler(this.PathFileDownloadedDelegate);
            // Relative paths are resolved against the platform voice URL base from the app info
            // set at init.
            this.mDownloadClient.DownloadFileAsync(new Uri(this.mAppInfo.GetPlatformVoiceURL() + this.mCurrentDownloadURL), this.mCurrentSavePath);
        }
    }
}
