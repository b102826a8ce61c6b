using System.Collections.Generic;
using System.Xml;

/// <summary>
/// 章节礼包 (table ChaterGift, read by DataConfigChapterGift): the gift row of chapter Chater and its
/// reward (Reward_Type, Reward_ID, Reward_Value as RewardElemInfo takes them: 1 4 N is N gold coins).
/// </summary>
public class ChapterGiftConfigInfo
{
    public uint ID;
    public uint Chater;
    public List<RewardElemInfo> Reward = new List<RewardElemInfo>();

    public ChapterGiftConfigInfo(XmlElement xe)
    {
        ID = uint.Parse(xe.GetAttribute("ID"));
        Chater = uint.Parse(xe.GetAttribute("Chater"));
        Reward.Add(new RewardElemInfo(uint.Parse(xe.GetAttribute("Reward_Type")), uint.Parse(xe.GetAttribute("Reward_ID")), uint.Parse(xe.GetAttribute("Reward_Value"))));
    }
}
