/// <summary>
/// Plain field holder for SDK reply values; status and uid are untyped objects.
/// </summary>
public class SDKBackInfo
{
	public int up_username;

	public object status;

	public object uid;

	public string desc;

	public string msg;

	public string sessionid;

	public string result;

	public string telphone;

	public SDKBackInfo()
	{
	}
}
