/*
 * Holds mail template texts keyed by ID. They are built either from a parsed XmlDocument whose
 * "Email" root holds one element per template, or from a streaming reader yielding "line"
 * elements. Both paths use Dictionary.Add, so a repeated ID throws and stops the load. GetInfo
 * returns null for unknown IDs and after Purge.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class EamilConfigInfo
{
    public uint ID;
    public string Intro;
    public string Title;
    public string Tips;
    public string Content;
    public string Button;
    public string Content_1;
    public string Button_1;
    public byte AutoDelete;

    /// <summary>
    /// Text attributes are copied as GetAttribute returns them, which is an empty string when one
    /// is absent. ID and AutoDelete go through XmlConvert, which throws on missing or non-numeric
    /// values, and AutoDelete also throws above 255.
    /// </summary>
    public EamilConfigInfo(XmlElement xe = null)
    {
        if (xe == null)
            return;

        ID = XmlConvert.ToUInt32(xe.GetAttribute("ID"));
        Title = xe.GetAttribute("Title");
        Intro = xe.GetAttribute("Intro");
        Tips = xe.GetAttribute("Tips");
        Content = xe.GetAttribute("Content");
        Button = xe.GetAttribute("Button");
        Content_1 = xe.GetAttribute("Content_1");
        Button_1 = xe.GetAttribute("Button_1");
        AutoDelete = XmlConvert.ToByte(xe.GetAttribute("AutoDelete"));
    }

    /// <summary>
    /// Reads the same fields from the streaming loader; byte.Parse throws for an AutoDelete outside
    /// 0 to 255.
    /// </summary>
    public EamilConfigInfo(XmlTextLoader xe = null)
    {
        if (xe == null)
            return;

        ID = uint.Parse(xe.GetAttribute("ID"));
        Title = xe.GetAttribute("Title");
        Intro = xe.GetAttribute("Intro");
        Tips = xe.GetAttribute("Tips");
        Content = xe.GetAttribute("Content");
        Button = xe.GetAttribute("Button");
        Content_1 = xe.GetAttribute("Content_1");
        Button_1 = xe.GetAttribute("Button_1");
        AutoDelete = byte.Parse(xe.GetAttribute("AutoDelete"));
    }
}

public class DataConfigEmail : DataConfigBase
{

    private static DataConfigEmail m_Instance = null;
    public static DataConfigEmail Singleton()
    {
        if (null == m_Instance)
        {
            m_Instance = UnityEngine.GameObject.Find("UserDataConfigInfo").AddComponent<DataConfigEmail>();
        }
        return m_Instance;
    }

    private Dictionary<uint, EamilConfigInfo> infoDic = new Dictionary<uint, EamilConfigInfo>();

    public override void OnReadNode(XmlDocument xmlDoc)
    {
        EamilConfigInfo info;
        // SelectSingleNode returns null when there is no "Email" root, which makes this line
        // throw.
        XmlNodeList infoNodeList = xmlDoc.SelectSingleNode("Email").ChildNodes;
        // Casting each child to XmlElement means a comment or text node under the root throws
        // InvalidCastException.
        foreach (XmlElement xe in infoNodeList)
        {
            info = new EamilConfigInfo(xe);
            infoDic.Add(info.ID, info);
        }
    }

    public override void OnReadNode(XmlTextLoader reader)
    {
        while (reader.Read())
        {
            if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "line")
            {
                EamilConfigInfo info = new EamilConfigInfo(reader);
                infoDic.Add(info.ID, info);
            }
        }

    }

    public EamilConfigInfo GetInfo(uint ID)
    {
        EamilConfigInfo info;
        if (infoDic.TryGetValue(ID, out info))
        {
            return info;
        }
        else
            return null;
    }

    public override void Purge()
    {
        infoDic.Clear();
    }
}
