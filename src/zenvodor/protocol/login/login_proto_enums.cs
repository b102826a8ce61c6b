
/*
 * Defines the numeric codes of the login protocol: how a credential is given, which login path is
 * taken, the result the server reports, and one length constant. Every value is written out
 * explicitly.
 */
namespace zenvodor.protocol.login
{
	public enum InputDataType
	{
		IDT_NONE = 0,
		IDT_PASSWORD = 1,
		IDT_PASSWORD_MD5 = 2,
	}

	public enum LoginType
	{
		LT_DEFAULT = 0,
		LT_NAIVE = 1,
		LT_PASSWORD_MD5 = 2,
		LT_AUTHENTICATION = 3,
		LT_TENCENT = 4,
		LT_MOBILE = 5,
	}

	public enum LoginResult
	{
		/// <summary>
		/// Zero is the default value of a LoginResult, so a result that was never set reads as an
		/// unknown failure, not as success.
		/// </summary>
		E_FAILED_UNKNOWNERROR = 0,
		E_SUCCESS = 1,
		E_SUCCESS_QUEUEDLOGIN = 2,     // 排队登录成功
		E_SUCCESS_QUEUECOMPLETE = 3,   // 排队已完成
		E_FAILED_ALREADYLOGIN = 4,
		E_FAILED_SERVERINTERNALERROR = 5,
		E_FAILED_INVALIDACCOUNTORPASSWORD = 6,
		E_FAILED_INVALIDACCOUNT = 7,
		E_FAILED_INVALIDPASSWORD = 8,
		E_FAILED_ACCOUNTDISABLED = 9,
		E_FAILED_INVALIDVERSION = 10,
		E_CONTINUE = 11,
		E_FAILED_ONLINELIMIT = 12,
		E_FAILED_LOGINQUEUE_IS_FULL = 13,
        E_FAILED_LOGIN_TIMEOUT = 14,
        E_FAILED_NOT_ALLOWED = 15,
        E_FAILED_LIMIT_INVALID_PASSWORD = 16,
        E_FAILED_NOT_LOGIN_TENCENT = 17,
        E_FAILED_INVALID_CLIENT_VERSION = 18,             // 非法客户端版本
        E_FAILED_INVALID_TOKEN = 19,						// 非法Token
        // Names the client's login screens and NetGameFlow use for the results above.
        eLogin_successful = E_CONTINUE,                     // account accepted: send the password
        /// <summary>
        /// Each alias shares a number with an earlier member. For example, 1 is E_SUCCESS,
        /// eLogin_no_character, kLoginSuccess and RESLOGIN_OK. A switch cannot list two of these as
        /// separate cases, and ToString may return any one of the names.
        /// </summary>
        eLogin_no_character = E_SUCCESS,                    // logged in, no character entered yet
        elogin_version_error = E_FAILED_INVALIDVERSION,
        elogin_version_frozen = E_FAILED_INVALID_CLIENT_VERSION,
        kLoginSuccess = E_SUCCESS,
        kLoginAccountOrPasswordError = E_FAILED_INVALIDACCOUNTORPASSWORD,
        RESLOGIN_OK = E_SUCCESS,
        RESLOGIN_FORBIDDEN_CLIENT = E_FAILED_NOT_ALLOWED,
        RESLOGIN_PASSWORD_EXPIRED = E_FAILED_INVALID_TOKEN,
	}

	public enum EDef
	{
		/// <summary>
		/// This constant is an enum member, so code that uses it as a length needs an explicit cast
		/// to int.
		/// </summary>
		LIMIT_KICKOUT_ACCOUNT_DESC_LENGHT = 64,
	}

}
