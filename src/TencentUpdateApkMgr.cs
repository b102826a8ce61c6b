/*
 * Bridges the Tencent Android update SDK to game events and UI. A check request shows a
 * transparent loading screen and calls the Android platform. The check callback hides the loading
 * screen again, parses six separator-joined fields and either shows a tip or opens UIClientUpdate.
 * The download callbacks parse progress and state strings for the app and for YYB, keep the latest
 * values in public fields and rebroadcast them as events. Each callback splits its string on
 * TencentUserDataMgr.KSPERATOR, used as a case-insensitive regex.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using System.Text.RegularExpressions;

public class TencentUpdateApkMgr : Controller
{
    #region Static Params

    /// <summary>
    /// Set in Awake, so Singleton() returns null until this component has woken.
    /// </summary>
    static TencentUpdateApkMgr m_Instance = null;

    public long newApkSize;
    public string newFeature;
    public long patchSize;
    public TMSelfUpdateState status;
    public string updateDownloadUrl;
    public TMSelfUpdateMethod updateMethod;
    public long receiveDataLen;
    public long totalDataLen;
    public DownloadAppStateChangedInfo m_DownloadAppStateChangedInfo;

    public string YYB_url;
    public long YYB_receiveDataLen;
    public long YYB_totalDataLen;
    public DownloadYYBStateChangedInfo m_DownloadYYBStateChangedInfo;

    /// <summary>
    /// Each holds [received, total]. The same array is sent with every progress event, so a
    /// listener that keeps it sees later values overwrite it.
    /// </summary>
    public long[] AppProgressChanged = new long[2];
    public long[] YYBProgressChange = new long[2];

    #endregion

    #region -- Static Method

    public static TencentUpdateApkMgr Singleton()
    {
        return m_Instance;
    }
    void Awake()
    {
        m_Instance = this;
    }
    #endregion

    void OnEnable()
    {
        RegistEvent(GameEvent.EventTencent.Event_Tencent_REQ_UPDATE_APK, OnHandleReqUpdateApk);
    }

    void OnDisable()
    {
        UnRegistEvent(GameEvent.EventTencent.Event_Tencent_REQ_UPDATE_APK, OnHandleReqUpdateApk);
    }

    object OnHandleReqUpdateApk(object arg)
    {
        // The event path calls the platform directly, without the loading screen and timeout that
        // WGCheckNeedUpdate adds.
        TencentPlatform_Android.Singleton().WGCheckNeedUpdate();
        return null;
    }

    // Use this for initialization
    void Start()
    {

    }

    public void WGCheckNeedUpdate()
    {
        TencentPlatform_Android.Singleton().WGCheckNeedUpdate();
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_LOADING_TRANSPARENT);
        // A fallback so the loading screen is hidden after 25 s even if no check callback arrives.
        Invoke("HideLoading", 25f);
    }

    private void HideLoading()
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_LOADING_TRANSPARENT, -1.0f);
    }

    void U3DTencentSDKAppCommunicate_WGCheckNeedUpdateCallBack(string vStr)
    {
        // Cancelling the pending fallback keeps a late HideLoading from firing after this callback
        // has already hidden the loading screen.
        CancelInvoke("HideLoading");
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_LOADING_TRANSPARENT, -1.0f);

        // Field order: new APK size, feature text, patch size, status code, download URL, update
        // method code. A length mismatch is only logged.
        string[] resultArray = Regex.Split(vStr, TencentUserDataMgr.KSPERATOR, RegexOptions.IgnoreCase);
        if (resultArray.Length != 6)
        {
            LogManager.LogError("resultArray.Length  != 6 :" + vStr);
        }
        newApkSize = long.Parse(resultArray[0]);
        newFeature = resultArray[1];
        patchSize = long.Parse(resultArray[2]);
        status = (TMSelfUpdateState)int.Parse(resultArray[3]);
        updateDownloadUrl = resultArray[4];
        updateMethod = (TMSelfUpdateMethod)int.Parse(resultArray[5]);

        // A null response or a check failure shows an error tip with the status name appended and
        // stops. Any other non-OK status falls through and opens the update UI.
        switch (status)
        {
            case TMSelfUpdateState.STATUS_OK:
                break;
            case TMSelfUpdateState.STATUS_CHECKUPDATE_RESPONSE_IS_NULL:
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("UIClientUpdate_7") + status, new string[] { Localization.Get("UITIP_WTF") }, null, null, null, true, true));
                return;
            case TMSelfUpdateState.STATUS_CHECKUPDATE_FAILURE:
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("UIClientUpdate_7") + status, new string[] { Localization.Get("UITIP_WTF") }, null, null, null, true, true));
                return;
            default:
                break;
        }

        // For an OK status, NoUpdate shows a tip and stops, Normal and ByPatch go on to the update
        // UI, and any other method shows an error tip.
        if (status == TMSelfUpdateState.STATUS_OK)
        {
            switch (updateMethod)
            {
                case TMSelfUpdateMethod.UpdateMethod_NoUpdate:
                    SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("UIClientUpdate_8"), new string[] { Localization.Get("UITIP_WTF") }, null, null, null, true, true));
                    return;
                case TMSelfUpdateMethod.UpdateMethod_Normal:
                    break;
                case TMSelfUpdateMethod.UpdateMethod_ByPatch:
                    break;
                default:
                    SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("UIClientUpdate_7") + updateMethod, new string[] { Localization.Get("UITIP_WTF") }, null, null, null, true, true));
                    return;
            }
        }
        // The update UI receives the patch size, APK size, status and method. The feature text and
        // URL stay only in this object's fields.
        ShowUIInfo info = new ShowUIInfo();
        info.UIName = "UIClientUpdate";
        info.pSender = new UIClientUpdateInfo(patchSize, newApkSize, status, updateMethod);
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, info);
    }

    void U3DTencentSDKAppCommunicate_OnDownloadAppProgressChangedCallBack(string vStr)
    {
        string[] resultArray = Regex.Split(vStr, TencentUserDataMgr.KSPERATOR, RegexOptions.IgnoreCase);
        if (resultArray.Length != 2)
        {
            LogManager.LogError("resultArray.Length  != 2 :" + vStr);
        }
        receiveDataLen = long.Parse(resultArray[0]);
        totalDataLen = long.Parse(resultArray[1]);
        // Example: a reply of 300 received of 1200 total gives [300, 1200].
        AppProgressChanged[0] = receiveDataLen;
        AppProgressChanged[1] = totalDataLen;
        SendEvent(GameEvent.EventTencent.Event_Tencent_DOWNLOAD_APP_PROGRESS_CHANGED, AppProgressChanged);
    }

    /// <summary>
    /// vStr格式: 状态(DownloadSDKTaskState)|错误码|错误信息
    /// </summary>
    /// <param name="vStr"></param>
    void U3DTencentSDKAppCommunicate_OnDownloadAppStateChangedCallBack(string vStr)
    {
        string[] resultArray = Regex.Split(vStr, TencentUserDataMgr.KSPERATOR, RegexOptions.IgnoreCase);
        if (resultArray.Length != 3)
        {
            LogManager.LogError("resultArray.Length  != 3 :" + vStr);
        }
        // Created once and then reused. Listeners get the same instance on every state event.
        if (m_DownloadAppStateChangedInfo == null)
        {
            m_DownloadAppStateChangedInfo = new DownloadAppStateChangedInfo();
        }
        m_DownloadAppStateChangedInfo.state = (DownloadSDKTaskState)int.Parse(resultArray[0]);
        m_DownloadAppStateChangedInfo.errorCode = int.Parse(resultArray[1]);
        m_DownloadAppStateChangedInfo.errorMsg = resultArray[2];
        SendEvent(GameEvent.EventTencent.Event_Tencent_DOWNLOAD_APP_STATE_CHANGED, m_DownloadAppStateChangedInfo);
    }

    void U3DTencentSDKAppCommunicate_OnDownloadYYBProgressChangedCallBack(string vStr)
    {
        string[] resultArray = Regex.Split(vStr, TencentUserDataMgr.KSPERATOR, RegexOptions.IgnoreCase);
        if (resultArray.Length != 3)
        {
            LogManager.LogError("resultArray.Length  != 3 :" + vStr);
        }
        // Format: URL, received bytes, total bytes. The received and total values are also copied
        // into the shared two-slot array.
        YYB_url = resultArray[0];
        YYB_receiveDataLen = long.Parse(resultArray[1]);
        YYB_totalDataLen = long.Parse(resultArray[2]);
        YYBProgressChange[0] = YYB_receiveDataLen;
        YYBProgressChange[1] = YYB_totalDataLen;
        SendEvent(GameEvent.EventTencent.Event_Tencent_DOWNLOAD_YYB_PROGRESS_CHANGED, YYBProgressChange);
    }

    /// <summary>
    /// vStr格式: URL|状态(DownloadSDKTaskState)|错误码|错误信息
    /// </summary>
    /// <param name="vStr"></param>
    void U3DTencentSDKAppCommunicate_OnDownloadYYBStateChangedCallBack(string vStr)
    {
        string[] resultArray = Regex.Split(vStr, TencentUserDataMgr.KSPERATOR, RegexOptions.IgnoreCase);
        if (resultArray.Length != 4)
        {
            LogManager.LogError("resultArray.Length  != 4 :" + vStr);
        }
        if (m_DownloadYYBStateChangedInfo == null)
        {
            m_DownloadYYBStateChangedInfo = new DownloadYYBStateChangedInfo();
        }
        m_DownloadYYBStateChangedInfo.url = resultArray[0];
        m_DownloadYYBStateChangedInfo.state = (DownloadSDKTaskState)int.Parse(resultArray[1]);
        m_DownloadYYBStateChangedInfo.errorCode = int.Parse(resultArray[2]);
        m_DownloadYYBStateChangedInfo.errorMsg = resultArray[3];
        SendEvent(GameEvent.EventTencent.Event_Tencent_DOWNLOAD_YYB_STATE_CHANGED, m_DownloadYYBStateChangedInfo);
    }


    /// <summary>
    /// Filled from the app state callback's three fields: state, error code, error message.
    /// </summary>
    public class DownloadAppStateChangedInfo
    {
        public DownloadSDKTaskState state;
        public int errorCode;
        public string errorMsg;
    }
    public class DownloadYYBStateChangedInfo
    {
        /// <summary>
        /// url：下载任务对于的应用宝下载地址
        /// </summary>
        public string url;

        /// <summary>
        /// DownloadSdkTaskState: 状态
        /// </summary>
        public DownloadSDKTaskState state;
        /// <summary>
        /// Parsed from the third field, the one after state.
        /// </summary>
        public int errorCode;
        public string errorMsg;
    }
}
