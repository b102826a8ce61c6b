using System.Xml;

/// <summary>
/// 章节礼包 (table ChaterGift, read by DataConfigChapterGift): the gift row of chapter Chater.
/// </summary>
public class ChapterGiftConfigInfo
{
    public uint ID;
    public uint Chater;

    public ChapterGiftConfigInfo(XmlElement xe)
    {
        ID = uint.Parse(xe.GetAttribute("ID"));
        Chater = uint.Parse(xe.GetAttribute("Chater"));
    }
}
