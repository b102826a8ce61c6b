/// <summary>
/// Two static classes of public string fields whose values equal their own field names.
/// MediaTagName holds nine tags and MessageAction holds three actions. The fields are static but
/// not const or readonly, so code can reassign them at runtime.
/// </summary>
public static class MediaTagName
{
	public static string MSG_INVITE = "MSG_INVITE";
	public static string MSG_SHARE_MOMENT_HIGH_SCORE = "MSG_SHARE_MOMENT_HIGH_SCORE";
	public static string MSG_SHARE_MOMENT_BEST_SCORE = "MSG_SHARE_MOMENT_BEST_SCORE";
	public static string MSG_SHARE_MOMENT_CROWN = "MSG_SHARE_MOMENT_CROWN";
	public static string MSG_SHARE_FRIEND_HIGH_SCORE = "MSG_SHARE_FRIEND_HIGH_SCORE";
	public static string MSG_SHARE_FRIEND_BEST_SCORE = "MSG_SHARE_FRIEND_BEST_SCORE";
	public static string MSG_SHARE_FRIEND_CROWN = "MSG_SHARE_FRIEND_CROWN";
	public static string MSG_friend_exceed = "MSG_friend_exceed";
	public static string MSG_heart_send = "MSG_heart_send";
}

/// <summary>
/// Three action names, each stored as its own field name.
/// </summary>
public static class MessageAction
{
	public static string WECHAT_SNS_JUMP_SHOWRANK = "WECHAT_SNS_JUMP_SHOWRANK";
	public static string WECHAT_SNS_JUMP_URL = "WECHAT_SNS_JUMP_URL";
	public static string WECHAT_SNS_JUMP_APP = "WECHAT_SNS_JUMP_APP";	
}
