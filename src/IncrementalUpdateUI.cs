/*
 * Runs an update flow built on IncrementalFile, with the shared Step value acting as a state
 * machine. InitUpdateUI stores the versions, MD5 values and URL, then reports the cached sizes.
 * The handlers registered in OnEnable move Step through start, pause, retry and error. Update
 * dispatches on Step every frame, and several step handlers advance Step themselves, so stages
 * follow one another on later frames. Download results arrive in OnDownloadResult and combine
 * results in OnCombinePackageCallback, and each Step change is broadcast with
 * EVENT_SYS_INCREMENTAL_STEP_CHANGE. The PlayerPrefs key "DownloadProgress" marks saved progress
 * across these handlers.
 */
using System;
using UnityEngine;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

public class IncrementalUpdateUI : IncrementalFile
{
    /// <summary>
    /// Set to true by InitUpdateUI before the URL check, so it is true even when no download is
    /// started.
    /// </summary>
    protected bool mIsInitWindow = false;
    /// <summary>
    /// Sized in Start to half the screen width, with height at 0.6 of that width. For example, a
    /// 1920x1080 screen gives a 960x576 rect centred at (960, 540).
    /// </summary>
    private Rect mWindowRect = new Rect();
    /// <summary>
    /// Centre in window-local coordinates, for example (480, 288) for a 960x576 window.
    /// </summary>
    private Vector2 mWindowCenter = new Vector2();
    public GUISkin mSkin;
    private float mWindowScaleFix = 1;
    /// <summary>
    /// Holds the last download failure text, which is sent with
    /// EVENT_SYS_INCREMENTAL_STEP_DOWNLOADERROR.
    /// </summary>
    private string mErrorMsg = string.Empty;
    /// <summary>
    /// Length of the local file at mFileName as reported by GetFileLength. It is refreshed only
    /// every tenth frame while downloading.
    /// </summary>
    private long CacheFileSize;
    /// <summary>
    /// Saved progress from PlayerPrefs "DownloadProgress", or 0 when the key is absent. GetInt
    /// limits it to the int range.
    /// </summary>
    private long CacheSaveSize;
    /// <summary>
    /// Result of the last comparison between the expected diff MD5 and the MD5 of the downloaded
    /// file.
    /// </summary>
    private bool mIsFileMd5Check = false;

    public IncrementalUpdateUI()
    {
    }

    protected override void Start()
    {
        // base.Start runs before the window layout is computed.
        base.Start();
        mWindowRect.width = Screen.width * 0.5f;
        mWindowRect.height = mWindowRect.width * 0.6f;
        mWindowRect.center = new Vector2(Screen.width / 2f, Screen.height / 2f);
        mWindowCenter = new Vector2(mWindowRect.width / 2, mWindowRect.height / 2);
    }

    void OnEnable()
    {
        // OnDisable removes exactly these five event and handler pairs, so both lists must be kept
        // in step.
        RegistEvent(GameEvent.SysEvent.EVENT_SYS_INCREMENTAL_START_DOWNLOAD, OnHandleStartDownload);
        RegistEvent(GameEvent.SysEvent.EVENT_SYS_INCREMENTAL_RE_DOWNLOAD, OnHandleReDownload);
        RegistEvent(GameEvent.SysEvent.EVENT_SYS_INCREMENTAL_DOWNLOAD_ERROR_SUBMIT, OnHandleIncrementalError);
        RegistEvent(GameEvent.SysEvent.EVENT_SYS_INCREMENTAL_DOWNLOAD_MD5_ERROR_SUBMIT,OnHandleIncrementalMD5Error);
        RegistEvent(GameEvent.SysEvent.EVENT_SYS_INCREMENTAL_DOWNLOAD_PAUSE,OnHandleIncrementalPause);
    }

    void OnDisable()
    {
        UnRegistEvent(GameEvent.SysEvent.EVENT_SYS_INCREMENTAL_START_DOWNLOAD, OnHandleStartDownload);
        UnRegistEvent(GameEvent.SysEvent.EVENT_SYS_INCREMENTAL_RE_DOWNLOAD, OnHandleReDownload);
        UnRegistEvent(GameEvent.SysEvent.EVENT_SYS_INCREMENTAL_DOWNLOAD_ERROR_SUBMIT, OnHandleIncrementalError);
        UnRegistEvent(GameEvent.SysEvent.EVENT_SYS_INCREMENTAL_DOWNLOAD_MD5_ERROR_SUBMIT, OnHandleIncrementalMD5Error);
        UnRegistEvent(GameEvent.SysEvent.EVENT_SYS_INCREMENTAL_DOWNLOAD_PAUSE, OnHandleIncrementalPause);
    }

    /// <summary>
    /// An empty CurrentVersion marks a full package rather than a diff: RefreshCombineWindow later
    /// skips combining and renames the file instead.
    /// </summary>
    protected void InitUpdateUI(string CurrentVersion, string TargetVersion, string DiffFileMD5, string TargetMD5, string OriginAPKPath, string FileURL)
    {
        mIsInitWindow = true;
        mURL = FileURL;
        mCurrentVersion = CurrentVersion;
        mTargetVersion = TargetVersion;
        mFileMd5 = DiffFileMD5;
        mAPKMd5 = TargetMD5;
        mLocalOriginPath = OriginAPKPath;
        Debug.Log("版本由" + (string.IsNullOrEmpty(mCurrentVersion) ? "全包更新" : mCurrentVersion) + "更新至" + TargetVersion);
        if (!string.IsNullOrEmpty(mLocalOriginPath))
        {
            Debug.Log("本地原始包地址为:" + mLocalOriginPath);
        }
        Debug.Log("开始下载文件:" + mURL);
        // With an empty URL the fields are still stored, but no file name is resolved, no state is
        // initialised and no DOWNLOADSTART event is sent.
        if (string.IsNullOrEmpty(mURL))
            return;
        // mFileName must be set here first, because the state initialisation, the size lookup and
        // later delete and rename calls all use it.
        mFileName = GetFileName(mURL, mLocalPath);
        InitDownloadStateFileState(mFileName, mAPKMd5, mFileMd5);
        CacheFileSize = GetFileLength(mFileName);
        CacheSaveSize = PlayerPrefs.HasKey("DownloadProgress") ? PlayerPrefs.GetInt("DownloadProgress") : 0;
        // Listeners read this payload by position: current version, target version, cached file
        // length, saved progress, available size, origin path.
        SendEvent(GameEvent.SysEvent.EVENT_SYS_INCREMENTAL_STEP_DOWNLOADSTART, new object[] { mCurrentVersion, mTargetVersion, CacheFileSize, CacheSaveSize, U3DInstallerManager.GetAvalibleSize(), mLocalOriginPath});
    }

    protected virtual void OnGUI()
    {

    }

    void Update()
    {
        // Called every frame, so a step handler that changes Step moves the flow on by one stage
        // per frame.
        RefreshWindow(0);
    }

    private void RefreshWindow(int windowID)
    {
        // Steps not matched below do nothing. Empty handlers leave the flow waiting for an event
        // or callback to change Step.
        if (Step == (int)ECurrentIncrementalStep.e_Step_ConFirm)
        {
            RefreshConfirmWindow();
        }
        else if (Step == (int)ECurrentIncrementalStep.e_Step_DownLoad)
        {
            RefreshDownloadWindow();
        }
        else if (Step == (int)ECurrentIncrementalStep.e_Step_DownloadFinish)
        {
            RefreshDownloadFinishWindow();
        }
        else if (Step == (int)ECurrentIncrementalStep.e_Step_Combine)
        {
            RefreshCombineWindow();
        }
        else if (Step == (int)ECurrentIncrementalStep.e_Step_Combining)
        {
            RefreshCombineProcess();
        }
        else if (Step == (int)ECurrentIncrementalStep.e_Step_CombineFinish)
        {
            RefreshCombineFinishWindow();
        }
        else if (Step == (int)ECurrentIncrementalStep.e_Step_Install)
        {
            RefreshInstallStartWindow();
        }
        else if (Step == (int)ECurrentIncrementalStep.e_Step_InstallFinish)
        {
            RefreshInstallFinishWindow();
        }
        else if (Step == (int)ECurrentIncrementalStep.e_Step_CombineError)
        {
            RefreshCombineErrorWindow();
        }
        else if (Step == (int)ECurrentIncrementalStep.e_Step_DownLoadError)
        {
            RefreshDownloadErrorWindow();
        }
    }

    private void RefreshConfirmWindow()
    {
    }

	private object OnHandleStartDownload(object pSender)
    {
        // Step is changed and broadcast before the download begins, so listeners switch screens
        // first.
        Step = (int)ECurrentIncrementalStep.e_Step_DownLoad;
        SendEvent(GameEvent.SysEvent.EVENT_SYS_INCREMENTAL_STEP_CHANGE,Step);
        // Without saved progress, any leftover file is deleted so the download starts from
        // nothing. When the key exists, the partial file is left in place.
        if (!PlayerPrefs.HasKey("DownloadProgress"))
        {
            DeleteFileWithPath(mFileName);
        }
		this.StartDownload(mURL, mLocalPath);
        return null;
    }
	
	private object OnHandleReDownload(object pSender)
	{
		// Unlike a normal start, a retry always clears both saved keys and the file before
		// downloading again.
		PlayerPrefs.DeleteKey("DownloadProgress");
		if(PlayerPrefs.HasKey("DownloadLength"))
		{
			PlayerPrefs.DeleteKey("DownloadLength");
		}
		DeleteFileWithPath(mFileName);
		
		Step = (int)ECurrentIncrementalStep.e_Step_DownLoad;
		SendEvent(GameEvent.SysEvent.EVENT_SYS_INCREMENTAL_STEP_CHANGE, Step);
		this.StartDownload(mURL, mLocalPath);
		return null;
	}

    private void RefreshDownloadWindow()
    {
        // Nothing is reported until request has been set.
        if (request == null)
            return;
        // File length and PlayerPrefs are read only on frames divisible by 10, for example frame
        // 30. Frames 31 to 39 reuse those values while the progress event is still sent every
        // frame.
        if (Time.frameCount % 10 == 0)
        {
            CacheFileSize = GetFileLength(mFileName);
            CacheSaveSize = PlayerPrefs.HasKey("DownloadProgress") ? PlayerPrefs.GetInt("DownloadProgress") : 0;
        }
        
        SendEvent(GameEvent.SysEvent.EVENT_SYS_INCREMENTAL_STEP_DOWNLOADPROCESS, new object[] {status, progress, request.State, CacheFileSize, CacheSaveSize });
    }

    private object OnHandleIncrementalPause(object pSener)
    {
        // The request is aborted but "DownloadProgress" is kept, so a later start skips deleting
        // the partial file.
        request.Abort();
        Step = (int)ECurrentIncrementalStep.e_Step_ConFirm;
        SendEvent(GameEvent.SysEvent.EVENT_SYS_INCREMENTAL_STEP_CHANGE, Step);
        return null;
    }

    private void RefreshDownloadErrorWindow()
    {
    }

    private object OnHandleIncrementalError(object pSender)
    {
        // A submitted download error only returns to the confirm step and keeps the partial file
        // and saved progress.
        Step = (int)ECurrentIncrementalStep.e_Step_ConFirm;
        SendEvent(GameEvent.SysEvent.EVENT_SYS_INCREMENTAL_STEP_CHANGE, Step);
        return null;
    }

    private void RefreshDownloadFinishWindow()
    {
    }

    /// <summary>
    /// An MD5 failure discards everything: the last download record, the saved progress and the
    /// file. The next start therefore downloads from zero.
    /// </summary>
    private object OnHandleIncrementalMD5Error(object pSender)
    {
        Step = (int)ECurrentIncrementalStep.e_Step_ConFirm;
        SendEvent(GameEvent.SysEvent.EVENT_SYS_INCREMENTAL_STEP_CHANGE, Step);
        ClearLastDownload();
        PlayerPrefs.DeleteKey("DownloadProgress");
        DeleteFileWithPath(mFileName);
        return null;
    }

    private void RefreshCombineWindow()
    {
        // A full package needs no combining. Step is set to Install first, then the file is
        // renamed to the final package path that RefreshInstallStartWindow installs from.
        if (string.IsNullOrEmpty(mCurrentVersion))
        {
            Step = (int)ECurrentIncrementalStep.e_Step_Install;
            SendEvent(GameEvent.SysEvent.EVENT_SYS_INCREMENTAL_STEP_CHANGE, Step);
            RenameFile(mFileName, IncrementalTools.GetCombineAPKSavePath());
            Debug.Log("查找不到原始版本，整包下载完整重命名后进入安装流程!!");
            return;
        }
        // Step moves to Combining before CombinePackage is called, so the next frame does not
        // start a second combine. That step's handler is empty, so the flow waits for the
        // callback.
        Step = (int)ECurrentIncrementalStep.e_Step_Combining;
        SendEvent(GameEvent.SysEvent.EVENT_SYS_INCREMENTAL_STEP_CHANGE, Step);
        Debug.Log("---开始合包流程---");
        Debug.Log("本地原包地址:" + mLocalOriginPath);
        Debug.Log("缓存拆分包地址:" + mFileName);
        Debug.Log("目标合成地址:" + IncrementalTools.GetCombineTempAPKSavePath());
        Debug.Log("合成后MD5值:" + mAPKMd5);
        U3DInstallerManager.CombinePackage(mLocalOriginPath, mFileName, IncrementalTools.GetCombineTempAPKSavePath(), mAPKMd5, OnCombinePackageCallback);
    }

    private void OnCombinePackageCallback(object pSender)
    {
        // The result is a '|'-separated string whose first part is a status code. Codes not listed
        // here leave Step at Combining.
        string[] ResultSpText = ((string)pSender).Split(new char[] {'|'});
        if (ResultSpText[0].Equals("diff_file_not_exist"))
        {
            Debug.Log("指定的差分文件不存在");
            Step = (int)ECurrentIncrementalStep.e_Step_CombineError;
            SendEvent(GameEvent.SysEvent.EVENT_SYS_INCREMENTAL_STEP_CHANGE, Step);
            SendEvent(GameEvent.SysEvent.EVENT_SYS_INCREMENTAL_STEP_COMBINEERROR, "指定的差分文件不存在");
        }
        else if (ResultSpText[0].Equals("diff_file_can_not_read"))
        {
            Debug.Log("指定的差分文件不可读");
            Step = (int)ECurrentIncrementalStep.e_Step_CombineError;
            SendEvent(GameEvent.SysEvent.EVENT_SYS_INCREMENTAL_STEP_CHANGE, Step);
            SendEvent(GameEvent.SysEvent.EVENT_SYS_INCREMENTAL_STEP_COMBINEERROR, "指定的差分文件不可读");
        }
        else if (ResultSpText[0].Equals("old_bundle_can_not_be_read"))
        {
            Debug.Log("旧包文件不可读");
            Step = (int)ECurrentIncrementalStep.e_Step_CombineError;
            SendEvent(GameEvent.SysEvent.EVENT_SYS_INCREMENTAL_STEP_CHANGE, Step);
            SendEvent(GameEvent.SysEvent.EVENT_SYS_INCREMENTAL_STEP_COMBINEERROR, "旧包文件不可读");
        }
        else if (ResultSpText[0].Equals("success"))
        {
            Debug.Log("新包生成成功");
            Step = (int)ECurrentIncrementalStep.e_Step_CombineFinish;
            SendEvent(GameEvent.SysEvent.EVENT_SYS_INCREMENTAL_STEP_CHANGE, Step);
        }
        else if (ResultSpText[0].Equals("new_bundle_md5_error"))
        {
            // Only this code reads a second part. For example, "new_bundle_md5_error|abc" gives
            // newBundleMd5 "abc".
            string newBundleMd5 = ResultSpText[1];
            Debug.Log("新包的MD5码有异常:" + newBundleMd5);
            Step = (int)ECurrentIncrementalStep.e_Step_CombineError;
            SendEvent(GameEvent.SysEvent.EVENT_SYS_INCREMENTAL_STEP_CHANGE, Step);
            SendEvent(GameEvent.SysEvent.EVENT_SYS_INCREMENTAL_STEP_COMBINEERROR, "新包的MD5码有异常:" + newBundleMd5);
        }
        else if (ResultSpText[0].Equals("get_new_bundle_md5_exception"))
        {
            Debug.Log("获取生成的新包的MD5码发生了异常");
            Step = (int)ECurrentIncrementalStep.e_Step_CombineError;
            SendEvent(GameEvent.SysEvent.EVENT_SYS_INCREMENTAL_STEP_CHANGE, Step);
            SendEvent(GameEvent.SysEvent.EVENT_SYS_INCREMENTAL_STEP_COMBINEERROR, "获取生成的新包的MD5码发生了异常");
        }
        else if (ResultSpText[0].Equals("make_new_bundle_failure"))
        {
            Debug.Log("生成新包时发生了错误了");
            Step = (int)ECurrentIncrementalStep.e_Step_CombineError;
            SendEvent(GameEvent.SysEvent.EVENT_SYS_INCREMENTAL_STEP_CHANGE, Step);
            SendEvent(GameEvent.SysEvent.EVENT_SYS_INCREMENTAL_STEP_COMBINEERROR, "生成新包时发生了错误了");
        }
        else if (ResultSpText[0].Equals("old_bundle_path_is_empty"))
        {
            Debug.Log("旧包地址为空");
            Step = (int)ECurrentIncrementalStep.e_Step_CombineError;
            SendEvent(GameEvent.SysEvent.EVENT_SYS_INCREMENTAL_STEP_CHANGE, Step);
            SendEvent(GameEvent.SysEvent.EVENT_SYS_INCREMENTAL_STEP_COMBINEERROR, "旧包地址为空");
        }
        else if (ResultSpText[0].Equals("exception"))
        {
            Debug.Log("执行生成新包操作时发生了未处理的异常");
            Step = (int)ECurrentIncrementalStep.e_Step_CombineError;
            SendEvent(GameEvent.SysEvent.EVENT_SYS_INCREMENTAL_STEP_CHANGE, Step);
            SendEvent(GameEvent.SysEvent.EVENT_SYS_INCREMENTAL_STEP_COMBINEERROR, "执行生成新包操作时发生了未处理的异常");
        }
    }

    private void RefreshCombineProcess()
    {
    }

    private void RefreshCombineFinishWindow()
    {
        // When the final path is the origin package itself, the origin is deleted first so the
        // combined file can take its name.
        if (IncrementalTools.GetCombineAPKSavePath() == mLocalOriginPath)
        {
            Debug.Log("合包完成--原包为用户缓存下载，将原包删除!!");
            DeleteFileWithPath(mLocalOriginPath);
        }
        Debug.Log("合包完成--修改合并包名称为原包名称!!");
        RenameFile(IncrementalTools.GetCombineTempAPKSavePath(), IncrementalTools.GetCombineAPKSavePath());
        Debug.Log("合包完成--删除拆分包!!");
        // mLocalPath, the download location passed to GetFileName, is deleted after the rename.
        DeleteFileWithPath(mLocalPath);
        // This handler runs once, because Step moves to Install straight after the file work.
        Step = (int)ECurrentIncrementalStep.e_Step_Install;
        SendEvent(GameEvent.SysEvent.EVENT_SYS_INCREMENTAL_STEP_CHANGE, Step);
    }

    private void RefreshInstallStartWindow()
    {
        
        Debug.Log("文件是否存在:" + File.Exists(IncrementalTools.GetCombineAPKSavePath()) + "|开始安装:" + IncrementalTools.GetCombineAPKSavePath());
        // Step moves to InstallFinish right after the call without waiting for an install result.
        // That step's handler is empty, so the flow ends there.
        U3DInstallerManager.InstallPackage(IncrementalTools.GetCombineAPKSavePath());
        Step = (int)ECurrentIncrementalStep.e_Step_InstallFinish;
        SendEvent(GameEvent.SysEvent.EVENT_SYS_INCREMENTAL_STEP_CHANGE, Step);
    }

    private void RefreshInstallFinishWindow()
    {
    }

    private void RefreshCombineErrorWindow()
    {
    }

    protected override void OnDownloadResult(EIncrementalResult IncrementalResult)
    {
        switch (IncrementalResult)
        {
            case EIncrementalResult.e_Incremental_Success:
                // Uses exact string equality, so the expected MD5 and the computed MD5 must match
                // in case as well as value.
                mIsFileMd5Check = this.mFileMd5 == MD5ByPathName(this.mFileName);
                if (!mIsFileMd5Check)
                {
                    Debug.Log("---下载完成的文件MD5校验失败，进入重新下载流程!!---");
                    Step = (int)ECurrentIncrementalStep.e_Step_DownloadFinish;
                    SendEvent(GameEvent.SysEvent.EVENT_SYS_INCREMENTAL_STEP_CHANGE,Step);
                    // Sends the expected and actual MD5. The actual value comes from a second
                    // computation over the same file.
                    SendEvent(GameEvent.SysEvent.EVENT_SYS_INCREMENTAL_STEP_DOWNLOADMD5ERROR, new object[] {mFileMd5, MD5ByPathName(mFileName)});
                }
                else
                {
                    Debug.Log("---拆分包下载完成，进入合包流程!!---");
                    Step = (int)ECurrentIncrementalStep.e_Step_Combine;
                    SendEvent(GameEvent.SysEvent.EVENT_SYS_INCREMENTAL_STEP_CHANGE, Step);
                }

                break;
            // All three failure results set DownLoadError and send their message. Result values
            // not listed leave Step unchanged.
            case EIncrementalResult.e_Incremental_DownloadError:
                Debug.Log("---下载过程中遇到错误，进入重新下载流程!!---");
                mErrorMsg = "下载过程中遇到错误，进入重新下载流程";
                Step = (int)ECurrentIncrementalStep.e_Step_DownLoadError;
                SendEvent(GameEvent.SysEvent.EVENT_SYS_INCREMENTAL_STEP_CHANGE, Step);
                SendEvent(GameEvent.SysEvent.EVENT_SYS_INCREMENTAL_STEP_DOWNLOADERROR, mErrorMsg);
                break;

            case EIncrementalResult.e_Incremental_ServerError:
                Debug.Log("---下载传输数据过程中遇到错误，进入重新下载流程!!---");
                mErrorMsg = "下载传输数据过程中遇到错误，进入重新下载流程";
                Step = (int)ECurrentIncrementalStep.e_Step_DownLoadError;
                SendEvent(GameEvent.SysEvent.EVENT_SYS_INCREMENTAL_STEP_CHANGE, Step);
                SendEvent(GameEvent.SysEvent.EVENT_SYS_INCREMENTAL_STEP_DOWNLOADERROR, mErrorMsg);
                break;

            case EIncrementalResult.e_Incremental_TimeOut:
                Debug.Log("---下载过程中请求数据超时，进入重新下载流程!!---");
                mErrorMsg = "下载过程中请求数据超时，进入重新下载流程";
                Step = (int)ECurrentIncrementalStep.e_Step_DownLoadError;
                SendEvent(GameEvent.SysEvent.EVENT_SYS_INCREMENTAL_STEP_CHANGE, Step);
                SendEvent(GameEvent.SysEvent.EVENT_SYS_INCREMENTAL_STEP_DOWNLOADERROR, mErrorMsg);
                break;
        }
    }
}
