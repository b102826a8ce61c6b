// Stand-in for the Tencent MSDK (QQ / WeChat sign-in) and TMAssistant (app store self-update) SDKs: the
// result codes and wake-up record the game parses from the SDK's string messages. No Tencent client runs
// here, so nothing signs in unless the game's own flow does.

/// <summary>
/// Sign-in platform of a Tencent account.
/// </summary>
public enum EPlatform
{
    ePlatform_None = 0,
    ePlatform_Weixin = 1,
    ePlatform_QQ = 2,
}

/// <summary>
/// Result code of a Tencent SDK call.
/// </summary>
public enum TencentFlag
{
    eFlag_Succ = 0,
    SUCCESS = 0,
    eFlag_QQ_UserCancel = 1,
    eFlag_WX_NotInstall = 2,
    eFlag_WX_NotSupportApi = 3,
    eFlag_WX_UserCancel = 4,
}

/// <summary>
/// Data the Tencent client passes when it starts (wakes) the game.
/// </summary>
public class WakeupRet
{
    public TencentFlag flag;
    public EPlatform platform;
    public string media_tag_name;
    public string open_id;
    public string desc;
}

/// <summary>
/// Result of the app store's update check.
/// </summary>
public enum TMSelfUpdateState
{
    STATUS_OK = 0,
    STATUS_CHECKUPDATE_FAILURE = 1,
    STATUS_CHECKUPDATE_RESPONSE_IS_NULL = 2,
}

/// <summary>
/// How an available update is installed.
/// </summary>
public enum TMSelfUpdateMethod
{
    UpdateMethod_NoUpdate = 0,
    UpdateMethod_Normal = 1,
    UpdateMethod_ByPatch = 2,
}

/// <summary>
/// State of an app store download.
/// </summary>
public enum DownloadSDKTaskState
{
    DownloadSDKTaskState_WAITING = 1,
    DownloadSDKTaskState_DOWNLOADING = 2,
    DownloadSDKTaskState_PAUSED = 3,
    DownloadSDKTaskState_SUCCEED = 4,
    DownloadSDKTaskState_Normal_Update_Succeed = 5,
}
