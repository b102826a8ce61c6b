using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

/// <summary>
/// Loads the language table "Language" from the Config folder and hands it to NGUI's
/// Localization, which every Localization.Get reads. Unlike the XML tables, Language is a text
/// asset of "KEY = text" lines (DownLoadManager copies it as Language.asset rather than .xml):
/// blank lines and lines starting with "//" are skipped, "\n" in a text is a line break. The
/// downloaded copy &lt;persistent&gt;/Resources/Config/Language.asset wins over the one inside
/// Resources.
/// </summary>
public class UILanguage : DataConfigBase
{
    private static UILanguage m_Instance;

    private Dictionary<string, string> m_Dictionary = new Dictionary<string, string>();

    public static UILanguage Singleton()
    {
        if (m_Instance == null)
        {
            m_Instance = GameObject.Find("UserDataConfigInfo").AddComponent<UILanguage>();
        }
        return m_Instance;
    }

    public new IEnumerator InitWithName(string vName, bool IsLocal = false)
    {
        m_InResourcs = IsLocal;
        string vText = null;
        string vFile = FileUtils.GetDownloadedFilePath("Resources/" + ResourcesManager.GetTextAssetResourcesPath(vName + ".asset"));
        if (!IsLocal && File.Exists(vFile))
        {
            vText = File.ReadAllText(vFile);
        }
        else
        {
            TextAsset vAsset = Resources.Load(ResourcesManager.GetTextAssetResourcesPath(vName), typeof(TextAsset)) as TextAsset;
            if (vAsset != null)
            {
                vText = vAsset.text;
            }
        }
        if (vText == null)
        {
            LogManager.LogError("UILanguage: no language table " + vName);
            yield break;
        }
        ReadDictionary(vText);
        Localization.Set(vName, m_Dictionary);
        yield break;
    }

    private void ReadDictionary(string vText)
    {
        m_Dictionary.Clear();
        string[] vLines = vText.Replace("\r\n", "\n").Split('\n');
        for (int i = 0; i < vLines.Length; i++)
        {
            string vLine = vLines[i].Trim();
            if (vLine.Length == 0 || vLine.StartsWith("//"))
            {
                continue;
            }
            int vIndex = vLine.IndexOf('=');
            if (vIndex <= 0)
            {
                continue;
            }
            string vKey = vLine.Substring(0, vIndex).Trim();
            string vValue = vLine.Substring(vIndex + 1).Trim().Replace("\\n", "\n");
            m_Dictionary[vKey] = vValue;
        }
    }

    public override void OnReadNode(XmlDocument xmlDoc)
    {
    }

    public override void Purge()
    {
        m_Dictionary.Clear();
    }
}
