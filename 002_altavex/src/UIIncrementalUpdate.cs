using UnityEngine;

/// <summary>
/// Update prompt IncrementalUpdateManager opens when the portal names a newer package. It shows
/// the versions and the download size (EVENT_SYS_INCREMENTAL_STEP_DOWNLOADSTART: current version,
/// target version, file size, saved size, free space, local package), the download's progress
/// (EVENT_SYS_INCREMENTAL_STEP_DOWNLOADPROCESS: status, progress) and its step
/// (EVENT_SYS_INCREMENTAL_STEP_CHANGE); its download button starts the download
/// (EVENT_SYS_INCREMENTAL_START_DOWNLOAD).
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
    }

    void OnDisable()
    {
        UnRegistEvent(GameEvent.SysEvent.EVENT_SYS_INCREMENTAL_STEP_DOWNLOADSTART, OnHandleDownloadStart);
        UnRegistEvent(GameEvent.SysEvent.EVENT_SYS_INCREMENTAL_STEP_DOWNLOADPROCESS, OnHandleDownloadProcess);
        UnRegistEvent(GameEvent.SysEvent.EVENT_SYS_INCREMENTAL_STEP_CHANGE, OnHandleStepChange);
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
        m_SizeLabel.text = vArgs[4] + "/" + vArgs[3];
        return null;
    }

    private object OnHandleStepChange(object pSender)
    {
        m_ProgressLabel.text = ((ECurrentIncrementalStep)(int)pSender).ToString();
        return null;
    }
}
