/// <summary>
/// Holds the access-token JSON reply, filled by LitJson in WeChatLogin by matching field names.
/// </summary>
public class WeChatAccessToken
{
	//接口调用凭证
	public string access_token;
	
	//access_token接口调用凭证超时时间，单位（秒）
	public int expires_in;
	
	//用户刷新access_token
	public string refresh_token;

	//授权用户唯一标识
	public string openid;

	//用户授权的作用域
	public string scope;
	
	//用户unionID 只有当scope为"snsapi_userinfo"返回
	public string unionid;
}
