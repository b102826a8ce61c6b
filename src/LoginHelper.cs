/*
 * Maps a version key such as "0.1" to a labelled display string, and back again by taking the text
 * before the first '-'.
 */
using System;

public class LoginHelper
{
	// Methods
	public static string StrByVersion(string vVersion)
	{
		switch (vVersion)
		{
		case "1.0":
			return "1.0-内网资源";
		case "0.0":
			return "0.0-外网资源";
		case "0.1":
			return "0.1-测试资源";
		}
		return vVersion + "-测试资源";
	}
	
	public static string VersionByStr(string vStr)
	{
		string[] array = vStr.Split(new char[]
		{
			'-'
		});
		if (array.Length == 0)
		{
			LogManager.Log("strArray.Length == 0");
			return "1.0";
		}
		return array[0];
	}
}
