using UnityEngine;

/// <summary>
/// Update prompt IncrementalUpdateManager opens when the portal names a newer package. It shows
/// the versions and the download size (EVENT_SYS_INCREMENTAL_STEP_DOWNLOADSTART: current version,
/// target version, file size, saved size, free space, local package), the download's progress
/// (EVENT_SYS_INCREMENTAL_STEP_DOWNLOADPROCESS: status, progress) and its step
/// (EVENT_SYS_INCREMENTAL_STEP_CHANGE); its download button starts the download
/// (EVENT_SYS_INCREMENTAL_START_DOWNLOAD). A failed download (EVENT_SYS_INCREMENTAL_STEP_DOWNLOADERROR:
/// its text) or a package whose MD5 fails (EVENT_SYS_INCREMENTAL_STEP_DOWNLOADMD5ERROR: expected and
/// computed MD5) shows a tip whose button submits it, which takes the update back to its confirm step.
/// </summary>
public class UIIncrementalUpdate : UIBase
{
    public UILabel m_VersionLabel;
    public UILabel m_SizeLabel;
    public UILabel m_ProgressLabel;

    void OnEnable()
    {
        RegistEvent(GameEvent.SysEvent.EVENT_SYS_INCREMENTAL_STEP_DOWNLOADSTART, OnHandleDownloadStart);
        RegistEvent(GameEvent.SysEvent.EVENT_SYS_INCREMENTAL_STEP_DOWNLOADPROCESS, OnHandleDownloadProcess);
        RegistEvent(GameEvent.SysEvent.EVENT_SYS_INCREMENTAL_STEP_CHANGE, OnHandleStepChange);
        RegistEvent(GameEvent.SysEvent.EVENT_SYS_INCREMENTAL_STEP_DOWNLOADERROR, OnHandleDownloadError);
        RegistEvent(GameEvent.SysEvent.EVENT_SYS_INCREMENTAL_STEP_DOWNLOADMD5ERROR, OnHandleDownloadError);
    }

    void OnDisable()
    {
        UnRegistEvent(GameEvent.SysEvent.EVENT_SYS_INCREMENTAL_STEP_DOWNLOADSTART, OnHandleDownloadStart);
        UnRegistEvent(GameEvent.SysEvent.EVENT_SYS_INCREMENTAL_STEP_DOWNLOADPROCESS, OnHandleDownloadProcess);
        UnRegistEvent(GameEvent.SysEvent.EVENT_SYS_INCREMENTAL_STEP_CHANGE, OnHandleStepChange);
        UnRegistEvent(GameEvent.SysEvent.EVENT_SYS_INCREMENTAL_STEP_DOWNLOADERROR, OnHandleDownloadError);
        UnRegistEvent(GameEvent.SysEvent.EVENT_SYS_INCREMENTAL_STEP_DOWNLOADMD5ERROR, OnHandleDownloadError);
    }

    public void OnClickDownload()
    {
        SendEvent(GameEvent.SysEvent.EVENT_SYS_INCREMENTAL_START_DOWNLOAD);
    }

    private object OnHandleDownloadStart(object pSender)
    {
        object[] vArgs = (object[])pSender;
        m_VersionLabel.text = vArgs[0] + " -> " + vArgs[1];
        m_SizeLabel.text = vArgs[3] + "/" + vArgs[2];
        return null;
    }

    private object OnHandleDownloadProcess(object pSender)
    {
        object[] vArgs = (object[])pSender;
        m_ProgressLabel.text = vArgs[1].ToString();
        ShowSize();
        return null;
    }

    private object OnHandleStepChange(object pSender)
    {
        m_ProgressLabel.text = ((ECurrentIncrementalStep)(int)pSender).ToString();
        ShowSize();
        return null;
    }

    /// <summary>
    /// The bytes saved of the whole size, as IncrementalDownload keeps them (DownloadProgress,
    /// DownloadLength).
    /// </summary>
    private void ShowSize()
    {
        m_SizeLabel.text = PlayerPrefs.GetInt("DownloadProgress", 0) + "/" + PlayerPrefs.GetInt("DownloadLength", 0);
    }

    private object OnHandleDownloadError(object pSender)
    {
        object[] vMD5 = pSender as object[];
        string vMessage = vMD5 == null ? (string)pSender : Localization.Get("NET_10", true) + "\nMD5:" + vMD5[1] + " / " + vMD5[0];
        uint vSubmit = vMD5 == null ? GameEvent.SysEvent.EVENT_SYS_INCREMENTAL_DOWNLOAD_ERROR_SUBMIT : GameEvent.SysEvent.EVENT_SYS_INCREMENTAL_DOWNLOAD_MD5_ERROR_SUBMIT;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT", true), vMessage,
            new string[] { Localization.Get("UITIP_SUBMIT", true) }, null, OnTipSubmitError, vSubmit));
        return null;
    }

    private void OnTipSubmitError(int vIndex, object vSubmit)
    {
        SendEvent((uint)vSubmit);
    }
}
