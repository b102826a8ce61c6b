/*
 * Shows the client update panel with two download routes and their sizes in MB, and tracks the
 * download phase reported by Tencent download events. The size info and the phase are static, so
 * they outlive any one panel: ShowUI stores a new UIClientUpdateInfo and fills the labels, and the
 * progress and state handlers keep moving the phase. Each button handler then picks an action from
 * that phase. When the config's UpdateClientByTencent flag is off, both buttons go to
 * DataConfigAppMaster.UpdateClientByYW instead. The close button asks for confirmation only while
 * a download is in progress.
 */
using UnityEngine;
using System;
using static zenvodor.protocol.ss2c;
using static GameEvent;

/// <summary>
/// Carries what ShowUI needs through its pSender: two update sizes in bytes, plus the update state
/// and method.
/// </summary>
public class UIClientUpdateInfo
{
    // 存档大小
    public long m_SaveUpdateSize;
    // 无档大小
    public long m_NormalUpdateSize;
    // 状态
    public TMSelfUpdateState m_State;
    // 强制or可选
    public TMSelfUpdateMethod m_UpdateMethod;

    /// <summary>
    /// Copies the arguments unchanged; the sizes stay in bytes until GetMBFromB turns them into
    /// megabytes for display.
    /// </summary>
    public UIClientUpdateInfo(long vSaveUpdateSize,long vNormalUpdateSize,TMSelfUpdateState vState,TMSelfUpdateMethod vUpdateMathod)
    {
        m_SaveUpdateSize = vSaveUpdateSize;
        m_NormalUpdateSize = vNormalUpdateSize;
        m_State = vState;
        m_UpdateMethod = vUpdateMathod;
    }
}

/// <summary>
/// 客户端更新
/// </summary>
public class UIClientUpdate : UIBase
{
    // 应用宝更新所需的大小描述
    public UILabel m_YYBUpdateLabel;
    // 按钮点击区域
    public UIButton m_YYBUpdateButton;
    // 文字提示
    public UILabel m_UpdateHint;
    // 无档更新所需的大小描述
    public UILabel m_NormalUpdateLabel;
    // 按钮点击区域
    public UIButton m_NormalUpdateButton;
    // 存档进度
    public UISlider m_DownLoadNormalProgress;
    // 无档进度
    public UISlider m_DownLoadYYBProgress;

    /// <summary>
    /// Static, so a later ShowUI or Start call with a non-info sender reuses the last info that was
    /// received.
    /// </summary>
    public static UIClientUpdateInfo m_Info;

    /// <summary>
    /// Static and shared by every instance; ShowUI resets both fields only when no info had been
    /// stored before.
    /// </summary>
    public static UpdateType m_UpdateType  = UpdateType.None;
    public static DownLoadPhase m_DownLoadPhase = DownLoadPhase.None;
    /// <summary>
    /// Holds the latest progress array from either download: element 0 is the current byte count
    /// and element 1 the total.
    /// </summary>
    public long[] AppProgressChanged;
    public TencentUpdateApkMgr.DownloadAppStateChangedInfo m_DownloadAppStateChangedInfo;
    TencentUpdateApkMgr.DownloadYYBStateChangedInfo m_DownloadYYBStateChangedInfo;

    void Start()
    {
        // Passing null keeps any stored static m_Info, so the labels show the last known sizes.
        ShowUI(null);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public override void ShowUI(object pSender)
    {
        base.ShowUI(pSender);

        // Falls back to a fresh DataConfigAppMasterInfo when the config is not loaded, so
        // UpdateClientHint is never read through null.
        DataConfigAppMasterInfo info = DataConfigAppMaster.Singleton().m_Info;
        if (info == null)
        {
            info = new DataConfigAppMasterInfo(null);
        }

        m_UpdateHint.text = info.UpdateClientHint;  

        // 赋值获取进入更新界面信息
        if (pSender is UIClientUpdateInfo)
        {
            // 如服务器重置，同时有网络变化，会导致传入的info为空
            if (m_Info == null)
            {
                // Runs only when no info was stored yet; a second info arriving during a download
                // keeps the current phase.
                m_UpdateType = UpdateType.None;
                m_DownLoadPhase = DownLoadPhase.None;
            }
            m_Info = pSender as UIClientUpdateInfo;
        }


        if (m_Info != null)
        {
            LogManager.Log("SaveUpdateSize:" + m_Info.m_SaveUpdateSize + " NormalUpdateSize" + (m_Info.m_NormalUpdateSize));

            // 特殊情况，yybsdk 给的数值有时时0
            if (m_Info.m_SaveUpdateSize < 1)
            {
                // Example: a save size of 0 with a normal size of 52428800 bytes makes both labels
                // show 50MB.
                m_Info.m_SaveUpdateSize = m_Info.m_NormalUpdateSize;
            }

            // Both labels read m_Info after the zero correction, so a zero save size is never
            // shown.
            m_YYBUpdateLabel.text = Localization.Get("UIClientUpdate_0") + "(" + GetMBFromB(m_Info.m_SaveUpdateSize) + "MB" + ")";
            m_NormalUpdateLabel.text = Localization.Get("UIClientUpdate_1") + "(" + GetMBFromB(m_Info.m_NormalUpdateSize) + "MB" + ")";
        }
    }

    public void OnClickSaveUpdateButton()
    {
        // Uses the same null fallback as ShowUI; the flag chooses between the Tencent route and
        // the UpdateClientByYW route.
        if ((DataConfigAppMaster.Singleton().m_Info ?? new DataConfigAppMasterInfo(null)).UpdateClientByTencent)
        {
            // Shows a transparent loading overlay that DelayHideLoading removes one second later.
            ClickUpdate();

            // None and DownLoaded act the same; DownLoading only shows a tip, so a second download
            // is not started over a running one.
            switch (m_DownLoadPhase)
            {
                case DownLoadPhase.None:
                    if (TencentPlatform_Android.Singleton().WGCheckYYBInstalled() == true)
                    {
                        TencentPlatform_Android.Singleton().WGStartSaveUpdate();
                        m_UpdateType = UpdateType.SaveUpdate;
                    }
                    else
                    {
                        // Asks whether to install first; the index of the chosen button goes to
                        // OnInstallYYBCallBack.
                        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("UIClientUpdate_2"), new string[2] { Localization.Get("UIClientUpdate_3"), Localization.Get("UIClientUpdate_4") }, null, OnInstallYYBCallBack));
                    }

                    break;
                case DownLoadPhase.DownLoading:
                    SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("UIClientUpdate_5"), new string[1] { Localization.Get("UITIP_OK") }));
                    break;
                case DownLoadPhase.DownLoaded:
                    if (TencentPlatform_Android.Singleton().WGCheckYYBInstalled() == true)
                    {
                        TencentPlatform_Android.Singleton().WGStartSaveUpdate();
                        m_UpdateType = UpdateType.SaveUpdate;
                    }
                    else
                    {
                        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("UIClientUpdate_2"), new string[2] { Localization.Get("UIClientUpdate_3"), Localization.Get("UIClientUpdate_4") }, null, OnInstallYYBCallBack));
                    }
                    break;
            }
        }
        else
        {
            // The YW route ignores m_DownLoadPhase completely.
            DataConfigAppMaster.Singleton().UpdateClientByYW();
        }

    }

    public void OnClickNormalUpdateButton()
    {
        if ((DataConfigAppMaster.Singleton().m_Info ?? new DataConfigAppMasterInfo(null)).UpdateClientByTencent)
        {
            ClickUpdate();

            // Same phase switch as the save button, but this route starts without checking whether
            // YYB is installed.
            switch (m_DownLoadPhase)
            {
                case DownLoadPhase.None:
                    TencentPlatform_Android.Singleton().WGStartCommonUpdate();
                    m_UpdateType = UpdateType.NormalUpdate;
                    break;
                case DownLoadPhase.DownLoading:
                    SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("UIClientUpdate_5"), new string[1] { Localization.Get("UITIP_OK") }));
                    break;
                case DownLoadPhase.DownLoaded:
                    TencentPlatform_Android.Singleton().WGStartCommonUpdate();
                    m_UpdateType = UpdateType.NormalUpdate;
                    break;
            }
        }
        else
        {
            DataConfigAppMaster.Singleton().UpdateClientByYW();
        }
    }

    void ClickUpdate()
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_LOADING_TRANSPARENT);
        // Invoke finds the method by its string name, so renaming DelayHideLoading breaks this
        // call without any compile error.
        Invoke("DelayHideLoading", 1f);
    }

    void DelayHideLoading()
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_LOADING_TRANSPARENT, (float)-1);
    }


    public void OnCloseButtonClick()
    {
        // The panel closes at once in None and DownLoaded; while downloading,
        // OnWantToCloseUICallBack decides.
        switch (m_DownLoadPhase)
        {
            case DownLoadPhase.None:
                SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, gameObject.name);
                break;
            case DownLoadPhase.DownLoading:
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("UIClientUpdate_6"), new string[2] { Localization.Get("UIClientUpdate_9"), Localization.Get("UIClientUpdate_10") }, null, OnWantToCloseUICallBack));
                break;
            case DownLoadPhase.DownLoaded:
                SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, gameObject.name);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// dowm.CurSize 进行换算
    /// </summary>
    /// <param name="vB"></param>
    /// <returns></returns>
    public float GetMBFromB(long vB)
    {
        // Divides by 1024 twice and rounds to two decimals; for example, 1572864 bytes gives 1.5.
        float vResult = vB / 1024.0f / 1024.0f;

        return (float)Math.Round(vResult, 2);
    }

    #region ----------------------Tencent回调处理---------------------
    // 安装yyb回调
    void OnInstallYYBCallBack(int vIndex, object vUserInfo)
    {
        // Index 0 is the first dialog button; it starts the save update but records YYBUpdate
        // instead of SaveUpdate.
        if (vIndex == 0)
        {
            TencentPlatform_Android.Singleton().WGStartSaveUpdate();
            m_UpdateType = UpdateType.YYBUpdate;
        }
    }


    void OnEnable()
    {
        // Listeners exist only while the panel is enabled, so events fired while it is hidden
        // leave the static phase unchanged.
        RegistEvent(GameEvent.EventTencent.Event_Tencent_DOWNLOAD_APP_PROGRESS_CHANGED, OnDownloadAppProgressChanged);
        RegistEvent(GameEvent.EventTencent.Event_Tencent_DOWNLOAD_APP_STATE_CHANGED, OnDownloadAppStateChanged);
        RegistEvent(GameEvent.EventTencent.Event_Tencent_DOWNLOAD_YYB_PROGRESS_CHANGED, OnDownloadYYBProgressChanged);
        RegistEvent(GameEvent.EventTencent.Event_Tencent_DOWNLOAD_YYB_STATE_CHANGED, OnDownloadYYBStateChanged);
    }

    void OnDisable()
    {
        UnRegistEvent(GameEvent.EventTencent.Event_Tencent_DOWNLOAD_APP_PROGRESS_CHANGED, OnDownloadAppProgressChanged);
        UnRegistEvent(GameEvent.EventTencent.Event_Tencent_DOWNLOAD_APP_STATE_CHANGED, OnDownloadAppStateChanged);
        UnRegistEvent(GameEvent.EventTencent.Event_Tencent_DOWNLOAD_YYB_PROGRESS_CHANGED, OnDownloadYYBProgressChanged);
        UnRegistEvent(GameEvent.EventTencent.Event_Tencent_DOWNLOAD_YYB_STATE_CHANGED, OnDownloadYYBStateChanged);
    }

    /// <summary>
    /// 无档下载进度变化
    /// </summary> 
    object OnDownloadAppProgressChanged(object arg)
    {
        // The cast throws unless arg is a long array; at least two elements are read.
        AppProgressChanged = (long[])arg;

        // The slider gets the ratio of the rounded MB values; for example, 5242880 of 10485760
        // bytes gives 5 / 10 = 0.5.
        m_DownLoadNormalProgress.value = GetMBFromB(AppProgressChanged[0]) / GetMBFromB(AppProgressChanged[1]);

        m_NormalUpdateLabel.text = Localization.Get("UIClientUpdate_1") + "(" + GetMBFromB(AppProgressChanged[0]) + "MB/" + GetMBFromB(AppProgressChanged[1]) + "MB" + ")";

        return null;
    }

    /// <summary>
    /// 无档下载状态变化
    /// </summary>
    object OnDownloadAppStateChanged(object arg)
    {
        // The switch reads .state directly, so the argument must be of this type.
        m_DownloadAppStateChangedInfo = arg as TencentUpdateApkMgr.DownloadAppStateChangedInfo;

        // Both succeed states map to DownLoaded; WAITING, DOWNLOADING and PAUSED map to
        // DownLoading; any other state resets to None, which lets the buttons start a new
        // download.
        switch (m_DownloadAppStateChangedInfo.state)
        {
            case DownloadSDKTaskState.DownloadSDKTaskState_Normal_Update_Succeed:
                m_DownLoadPhase = DownLoadPhase.DownLoaded;
                break;

            case DownloadSDKTaskState.DownloadSDKTaskState_WAITING:
                m_DownLoadPhase = DownLoadPhase.DownLoading;
                break;
            case DownloadSDKTaskState.DownloadSDKTaskState_DOWNLOADING:
                m_DownLoadPhase = DownLoadPhase.DownLoading;
                break;
            case DownloadSDKTaskState.DownloadSDKTaskState_PAUSED:
                m_DownLoadPhase = DownLoadPhase.DownLoading;
                break;
            case DownloadSDKTaskState.DownloadSDKTaskState_SUCCEED:
                m_DownLoadPhase = DownLoadPhase.DownLoaded;
                break;

            default:
                m_DownLoadPhase = DownLoadPhase.None;
                break;

        }

        return null;
    }

    /// <summary>
    /// 存档下载进度变化
    /// </summary> 
    object OnDownloadYYBProgressChanged(object arg)
    {
        // Shares AppProgressChanged with the app progress handler, so the field holds whichever
        // progress arrived last.
        AppProgressChanged = (long[])arg;

        // YYB progress drives m_DownLoadYYBProgress and m_YYBUpdateLabel, using the same ratio and
        // MB text as the app handler.
        m_DownLoadYYBProgress.value = GetMBFromB(AppProgressChanged[0]) / GetMBFromB(AppProgressChanged[1]);

        m_YYBUpdateLabel.text = Localization.Get("UIClientUpdate_0") + "(" + GetMBFromB(AppProgressChanged[0]) + "MB/" + GetMBFromB(AppProgressChanged[1]) + "MB" + ")";

        return null;
    }

    /// <summary>
    /// 存档下载状态变化
    /// </summary>
    object OnDownloadYYBStateChanged(object arg)
    {
        m_DownloadYYBStateChangedInfo = arg as TencentUpdateApkMgr.DownloadYYBStateChangedInfo;

        // Writes the same static phase as OnDownloadAppStateChanged, so the most recent event of
        // either kind decides the phase.
        switch (m_DownloadYYBStateChangedInfo.state)
        {
            case DownloadSDKTaskState.DownloadSDKTaskState_Normal_Update_Succeed:
                m_DownLoadPhase = DownLoadPhase.DownLoaded;
                break;

            case DownloadSDKTaskState.DownloadSDKTaskState_WAITING:
                m_DownLoadPhase = DownLoadPhase.DownLoading;
                break;
            case DownloadSDKTaskState.DownloadSDKTaskState_DOWNLOADING:
                m_DownLoadPhase = DownLoadPhase.DownLoading;
                break;
            case DownloadSDKTaskState.DownloadSDKTaskState_PAUSED:
                m_DownLoadPhase = DownLoadPhase.DownLoading;
                break;
            case DownloadSDKTaskState.DownloadSDKTaskState_SUCCEED:
                m_DownLoadPhase = DownLoadPhase.DownLoaded;
                break;

            default:
                m_DownLoadPhase = DownLoadPhase.None;
                break;

        }

        return null;
    }
    #endregion

    /// <summary>
    /// 点击退出更新界面弹框回调
    /// </summary>
    /// <param name="vIndex"></param>
    /// <param name="vUserInfo"></param>
    void OnWantToCloseUICallBack(int vIndex, object vUserInfo)
    {
        // Only the first button (UIClientUpdate_9) hides the panel; any other index leaves it
        // open.
        if (vIndex == 0)
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, gameObject.name);
        }
    }

    /// <summary>
    /// Records which update was started; inside this class it is only ever written, never read.
    /// </summary>
    public enum UpdateType
    {
        None,
        SaveUpdate,
        NormalUpdate,
        YYBUpdate,
        //! the server's enter-list answer read by LoadProgressManager (0 = not yet received); values are guesses
        Normal = 4,
        Passive = 5
    }

    /// <summary>
    /// The phase that decides what the two update buttons and the close button do.
    /// </summary>
    public enum DownLoadPhase
    {
        None,
        DownLoading,
        DownLoaded
    }
}
