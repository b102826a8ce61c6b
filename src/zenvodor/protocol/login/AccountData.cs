/*
 * Holds an account index, the account's password MD5 bytes and a one-byte account type.
 */
namespace zenvodor.protocol.login
{
    public struct AccountData
    {

	uint account_idx;

	byte[] password_md5;

	//账号类型
	byte account_type;

    };
}
