// Stand-ins for the channel SDKs called directly from C#: the PP Assistant iOS SDK and the UC (9game)
// SDK. Neither store client runs here; the calls only keep what they are told.
public static class PPHelperSDK_iOS
{
    static string s_ReceiverName;

    /// <summary>
    /// receiverName names the scene object that gets the SDK's callbacks as messages.
    /// </summary>
    public static void initSDK(int appId, string appKey, string receiverName)
    {
        s_ReceiverName = receiverName;
    }

    public static void setOrientationMaskType(int type)
    {
    }

    public static void setIsOpenNSlogData(bool open)
    {
    }

    public static void logout()
    {
    }

    public static void tokenVerifyCallBack(bool verified)
    {
    }
}

public static class UCGameSdk
{
    /// <summary>
    /// Tells the UC platform which zone and role the player entered.
    /// </summary>
    public static void notifyZone(string zoneName, string roleId, string roleName)
    {
    }
}
