/*
 * Holds one story entry parsed from an XML element; a null element leaves every field at its
 * default.
 */
using System.Xml;
using UnityEngine;

public class StoryConfigInfo
{
	public uint ID;
	
	public uint Ins_ID;  //剧情副本ID
	
	public uint Icon;  //npc头像ID
	
	public string Txt;  //内容
	
	public string But_Txt;  //按钮显示文本
	
	public uint Speak;  // 1=主角说话 2=NPC说话
	
	public int Next_ID;  // 下一条ID 没有了则 =-1
	
	public string Return_ID;  //点击按钮返回的ID 
	
	public StoryConfigInfo(XmlElement xe = null)
	{
		if (xe == null)
			return;
		
		// XmlConvert throws on missing or non-numeric text, so ID, Ins_ID, Icon, Speak and Next_ID
		// must each hold a number.
		ID = XmlConvert.ToUInt32(xe.GetAttribute("ID"));
		Ins_ID = XmlConvert.ToUInt32(xe.GetAttribute("Ins_ID"));
		Icon = XmlConvert.ToUInt32(xe.GetAttribute("Icon"));
		Txt = xe.GetAttribute("Txt");
		But_Txt = xe.GetAttribute("But_Txt");
		Speak = XmlConvert.ToUInt32(xe.GetAttribute("Speak"));
		// Parsed as a signed int so that the -1 end marker fits.
		Next_ID = XmlConvert.ToInt32(xe.GetAttribute("Next_ID"));
		Return_ID = xe.GetAttribute("Return_ID");
	}
}
