using UnityEngine;

/// <summary>
/// 标签页
/// </summary>
public class TitleTabInfo
{
	//ID
	public int id;
	//标题
	public string title;
	
	public TitleTabInfo(){}
}
