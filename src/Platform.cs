/// <summary>
/// The sign-in channel of this build, set through IxvoNoDef.m_Platform by
/// GamePlatformManager.GetCurrentLoginUI().
/// </summary>
public enum Platform
{
    // None and Default are one value: IxvoNoDef.m_Platform's setter turns the portal on for every
    // platform except Default, and GetCurrentLoginUI() gives the plain developer screen (UILogin,
    // account/IP/port, no portal) Platform.None. NetGameFlow, NetReLoginFlow and
    // DataConfigAppMaster.UpdateClientByYW read isUsePortal to pick the portal openid/token login,
    // so a distinct None would send the developer account login down the portal path with no token
    // in hand. None therefore equals Default and UILogin logs in by account (SendReqLogin).
    Default = 0,
    None = Default,
    GoogleHK = 1,
}
