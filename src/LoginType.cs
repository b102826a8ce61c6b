/// <summary>
/// Login kinds stored as ints through GlobalValueManager.SetLoginType and CalteViaUtil.SetLoginType,
/// so the values are int constants, compared with the stored int as they are.
/// </summary>
public class LoginType
{
    // Portal logins (GlobalValueManager): the same values as GlobalValueManager.PortalBindingType,
    // which PlatformsPortalBase stores for a guest (AUTO, 2) and an account (MANUAL, 1) login;
    // an account login is also "account" below, for which UILogin_Tourist_Button hides the guest.
    public const int LT_TouristLogin = (int)GlobalValueManager.PortalBindingType.AUTO;
    public const int LT_AccountLogin = (int)GlobalValueManager.PortalBindingType.MANUAL;

    // CalteVia (iOS) logins: the index of GlobalCacheValueManager.iOSLoginType in UILoginiOS.Login
    // (0 guest, 1 account, 2 WeChat), which UILoginiOS.ShowUI switches on when it reads them back.
    public const int temp = 0;
    public const int account = 1;
    public const int wechat = 2;
}

/// <summary>
/// Operator card-pay login kinds of the Mobile and Telecom portals, stored through
/// GlobalValueManager.SetLoginType; they follow the portal kinds 1 (MANUAL) and 2 (AUTO).
/// </summary>
public enum LOGINTYPE
{
    LOGIN_MOBILE_CARDPAY = 3,
    LOGIN_TELECOM_CARDPAY = 4,
}

/// <summary>
/// PlatformsPortalBase.mIsInBinding for the PP portal: 1 after OnHandleLoginSDK, 2 after
/// OnHandleRequestBindingLogin, back to 0 once the SDK answered.
/// </summary>
public enum PPBINGDING
{
    NOTTO_LOGIN = 0,
    COMMON_LOGIN = 1,
    BINDING_LOGIN = 2,
}

/// <summary>
/// PlatformsPortalBase.mIsInBinding for the Telecom portal; values as PPBINGDING.
/// </summary>
public enum TELECOMBINGDING
{
    NOTTO_LOGIN = 0,
    COMMON_LOGIN = 1,
    BINDING_LOGIN = 2,
}

/// <summary>
/// Shop product ids of the PP store's bean packs; PlatformsPortal_PP thanks for a bean pack with
/// its own tip.
/// </summary>
public enum PPDownloadProductID
{
    PPDOWNLOAD_20_BEAN = 1,
    PPDOWNLOAD_120_BEAN = 2,
    PPDOWNLOAD_420_BEAN = 3,
    PPDOWNLOAD_420_BIND_BEAN = 4,
    PPDOWNLOAD_820_BEAN = 5,
    PPDOWNLOAD_2820_BIND_BEAN = 6,
}

/// <summary>
/// Portal error codes passed to OnHandleLogOut.
/// </summary>
public enum Err
{
    // PlatformsPortalBase.OnBingingResult logs out with 15 when the portal answers "-15".
    ePlatFormTokenInvalid = 15,
}

/// <summary>
/// Portal login states.
/// </summary>
public class GlobalValue
{
    /// <summary>
    /// PlatformsPortalBase.mIsInBinding (1 after OnHandleLoginSDK, 2 after
    /// OnHandleRequestBindingLogin) and the logout code OnBingingResult passes (15).
    /// </summary>
    public enum LoginState
    {
        kLOGIN_NORMAL = 0,
        kLOGIN_START = 1,
        kLOGIN_BINDING = 2,
        kLOGOUT = 15,
    }

    /// <summary>
    /// The portal login reply's state value (GlobalCacheValueManager.state); 0 is success.
    /// </summary>
    public enum ePlatformLoginResultState
    {
        EPlatformLoginResult_success = 0,
        EPlatformLoginResult_noAuthorize = -1,
    }
}

/// <summary>
/// Screen names of the account screens.
/// </summary>
public class UIDef
{
    public const string UILoginAccount = "UILoginAccount";
}
