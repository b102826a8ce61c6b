/// <summary>
/// Portal login kind stored through GlobalValueManager.SetLoginType for the channel SDKs; a
/// JavaMsgReceiver reacts to the SDK's logout only while its channel is the stored kind. Starts after
/// the portal kinds (1 AUTO, 2 MANUAL) and LOGINTYPE (3, 4).
/// </summary>
public enum PluginLoginType
{
    PLT_BAIDU = 5,
    PLT_BAIDU_NET = 6,
    PLT_ANZHI = 7,
    PLT_4399 = 8,
}
