/*
 * Holds forbidden word entries, each a pattern string and its replacement, loaded from a
 * "ForbiddenStr" XML node or a line-by-line loader into a dictionary keyed by the pattern.
 * ContainForbiddenWords tests every entry against an input and builds a censored copy of it. The
 * dictionary is static, so every instance shares it and Purge clears it for all of them.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using System.Text.RegularExpressions;


public class DataConfigForbiddenInfo
{
    public string Str;
    public string StrReplace; 

    public DataConfigForbiddenInfo(XmlElement xe = null)
    {
        if (xe == null)
            return;
        // Both values are trimmed, so spaces around them in the data never become part of the
        // pattern or the replacement.
        Str = xe.GetAttribute("Str").Trim();
        StrReplace = xe.GetAttribute("StrReplace").Trim();
    }

    public DataConfigForbiddenInfo(XmlTextLoader xe = null)
    {
        if (xe == null)
            return;
        Str = xe.GetAttribute("Str").Trim();
        StrReplace = xe.GetAttribute("StrReplace").Trim();
    }
}

public class DataConfigForbidden : DataConfigBase
{

    static DataConfigForbidden m_Instance = null;

    static Dictionary<string, DataConfigForbiddenInfo> infoDic = new Dictionary<string, DataConfigForbiddenInfo>();

    public static DataConfigForbidden Singleton()
    {
        if (m_Instance == null)
        {
            m_Instance = GameObject.Find("UserDataConfigInfo").AddComponent<DataConfigForbidden>();
        }
        return m_Instance;
    }

    public override void OnReadNode(XmlDocument xmlDoc)
    {
        XmlNodeList nodes = xmlDoc.SelectSingleNode("ForbiddenStr").ChildNodes;
        foreach (XmlElement node in nodes)
        {
            DataConfigForbiddenInfo info = new DataConfigForbiddenInfo((XmlElement)node);
            // A repeated Str replaces the earlier entry, so the last one in the data wins.
            infoDic[info.Str] = info;
        }
    }

    public override void OnReadNode(XmlTextLoader reader)
    {
        while (reader.Read())
        {
            if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "line")
            {
                DataConfigForbiddenInfo info = new DataConfigForbiddenInfo(reader);
                infoDic[info.Str] = info;
            }
        }
    }
    public DataConfigForbiddenInfo getDataConfigForbiddenInfo(string aStr)
    {
        DataConfigForbiddenInfo info;
        // Looks up the exact trimmed pattern text and returns null when it is absent.
        if (infoDic.TryGetValue(aStr, out info))
        {
            return info;
        }
        return null;
    }
    public bool ContainForbiddenWords(string vSrc)
    {
        string dstStr;
        // Discards the censored string and returns only whether any entry matched.
        return ContainForbiddenWords(vSrc, out dstStr);
    }

    public bool ContainForbiddenWords(string src, out string dst)
    {
        bool matchResult = false;
        dst = src;
        foreach (DataConfigForbiddenInfo node in infoDic.Values)
        {
            // A new Regex is built for every entry on every call. An invalid pattern is matched
            // as plain text.
            Regex reg;
            try
            {
                reg = new Regex(node.Str);
            }
            catch (ArgumentException)
            {
                reg = new Regex(Regex.Escape(node.Str));
            }
            // Each pattern is tested against the untouched src, while replacements build up in
            // dst. An entry with an empty Str matches any input but is skipped before it can set
            // the flag.
            Match mat = reg.Match(src);
            if (mat.Success)
            {
                if (node.Str == null || node.Str == string.Empty)
                {
                    continue;
                }
                matchResult = true;
                try
                {
                    // Replaces the literal text, not the regex. With Str "bad" and StrReplace
                    // "***", "a bad day" becomes "a *** day" and the method returns true.
                    dst = dst.Replace(node.Str, node.StrReplace);
                }
                catch (Exception ex)
                {
                    Debug.LogError("ex:" + ex.Message + "dst:" + dst + " /str:" + node.Str + " /strReplace:" + node.StrReplace);
                }

            }
        }
        return matchResult;
    }

    public override void Purge()
    {
        infoDic.Clear();
    }
}
