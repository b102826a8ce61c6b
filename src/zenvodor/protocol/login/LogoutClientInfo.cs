/*
 * Holds a logout reason and a parameter; the public constructor sets an unknown reason with param
 * 0.
 */
using Net;

namespace zenvodor.protocol.login
{
    public class LogoutClientInfo
    {
        public LogoutClientReason logout_reason;
        public uint param;

        public LogoutClientInfo()
        {
            logout_reason = LogoutClientReason.LOC_REASON_UNKOWN;
            param = 0;
        }

        /// <summary>
        /// With no access modifier this constructor is private, so only code inside the class can
        /// set a specific reason.
        /// </summary>
        LogoutClientInfo(LogoutClientReason lr, uint param_ = 0)
        {
            logout_reason = lr;
            param = param_;
        }

    }
}
