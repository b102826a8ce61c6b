/*
 * Takes a Facebook callback string and raises the Facebook login system event only when the string
 * equals "Login".
 */
using UnityEngine;

public class HongKongControl : Controller {

	public HongKongControl()
	{
		
	}


	public void GetFacebookToken(string token)
	{
		LogManager.Log("GetFacebookToken "+token);

		if(token == "Login")
		{
			SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_MYCARD_FACEBOOK_LOGIN);
		}
	}
}
