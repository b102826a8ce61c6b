/*
 * Completes WeChat login. It takes the authorization code and requests an access token over HTTP.
 * It then stores the refresh token, access token and open id through CalteViaUtil and raises the
 * iOS UI login event.
 */
using UnityEngine;


public class WeChatLogin :Controller
{
	private string appId = "YOUR_WECHAT_APP_ID";

	private string appSecret = "YOUR_WECHAT_APP_SECRET";

	public WeChatLogin()
	{
		
	}

	public void GetWeChatAuthRespCode(string code)
	{
		LogManager.Log("GetWeChatAuthRespCode code = "+code);

		// A null or empty code starts no request.
		if (!string.IsNullOrEmpty(code))
		{
			HttpRequest.Singleton().GET(GetAccessTokenURL(code),WeChatAccessTokenBack);
		}	
	}

	private string GetAccessTokenURL(string code)
	{
		return string.Format
			("https://api.weixin.qq.com/sns/oauth2/access_token?appid={0}&secret={1}&code={2}&grant_type=authorization_code",
			 appId,appSecret,code);
	}

	private void WeChatAccessTokenBack(string url, string error, string reply, object userData)
	{
		// A transport error or an empty body shows the Net_16 tip and stores nothing.
		if (error != null || reply == string.Empty)
		{
			LogManager.Log("WeChatAccessTokenBack error:" + error);
			TipManager.Instance.ShowTip(Localization.Get("Net_16",true));
			return;
		}


		LogManager.Log("WeChatAccessTokenBack reply length = "+reply.Length);

		WeChatAccessToken aToken = LitJson.JsonMapper.ToObject<WeChatAccessToken>(reply);

		LogManager.Log("openid = " + aToken.openid);

		CalteViaUtil.SetRefreshToken(aToken.refresh_token);

		CalteViaUtil.SetAccessToken(aToken.access_token);

		CalteViaUtil.SetOpenId(aToken.openid);

		// Raised only after the three values are stored, so handlers can read them.
		SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_IOS_UILOGIN,string.Empty);
	}
}
