namespace zenvodor.protocol.login
{
    /// <summary>
    /// Why the server logged a client out (LogoutClientInfo.logout_reason).
    /// </summary>
    public enum LogoutClientReason
    {
        LOC_REASON_UNKOWN = 0,
    }
}
