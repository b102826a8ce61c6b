/*
 * Process-wide mutable values with no logic; the first eight fields share names with SDKUCInitInfo
 * fields, and any code can overwrite them at run time.
 */
using UnityEngine;

public static class UCConfig
{
	public static int cpid = 0;
	public static int gameid = 0;
	public static int serverid = 1333;
	public static string servername = "test1";
	public static bool debugMode = true;
	public static int logLevel = 2;
	public static bool enablePayHistory = false;
	public static bool enableLogout = false;
	
	public static int orientation = 1;
	public static bool inited = false;
	public static int initRetryTimes = 0;
	public static int loginUISwitch = 1;
	public static bool logined = false;
}
