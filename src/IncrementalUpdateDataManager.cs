/*
 * Loads the incremental update config XML and keeps the section for the current platform. Init
 * downloads the file into persistentDataPath and loads it with external resolution disabled.
 * OnReadNode then takes the first root child whose name matches the platform name and stores its
 * header plus a list of update entries. The list opens with a synthetic full-package entry whose
 * CurrentVersion and CurrentMD5 are empty, followed by one entry per child diff element. Lookups
 * scan linearly and return the first match, so an empty-string version lookup yields the full
 * package.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;
using System.Net;

public class IncrementalUpdateHeadInfo
{
	public string PlatformName;
	public uint PlatformID;
	public string PackageName;
	public string TargetVersion;
	public string FullURL;
	public string FullName;
	public string FullMD5;

	/// <summary>
	/// A null element or a missing attribute leaves the field at its default. "id" is parsed with
	/// XmlConvert.ToUInt32, which throws on text that is not a number.
	/// </summary>
	public IncrementalUpdateHeadInfo(XmlElement xe)
	{
		if (xe == null)
		{
			return;
		}
		if (xe.HasAttribute("name"))
		{
			PlatformName = xe.GetAttribute("name");
		}
		if (xe.HasAttribute("id"))
		{
			PlatformID = XmlConvert.ToUInt32(xe.GetAttribute("id"));
		}
		if (xe.HasAttribute("pkg_name"))
		{
			PackageName = xe.GetAttribute("pkg_name");
		}
		if (xe.HasAttribute("newest_target_version"))
		{
			TargetVersion = xe.GetAttribute("newest_target_version");
		}
		if (xe.HasAttribute("full_pkg_url"))
		{
			FullURL = xe.GetAttribute("full_pkg_url");
		}
		if (xe.HasAttribute("newest_pkg_name"))
		{
			FullName = xe.GetAttribute("newest_pkg_name");
		}
		if (xe.HasAttribute("newest_pkg_md5"))
		{
			FullMD5 = xe.GetAttribute("newest_pkg_md5");
		}
	}
}

public class IncrementalUpdateDataInfo
{
	/// <summary>
	/// Defaults to empty, so an element without "old_pkg_version" also matches an empty-string
	/// version lookup.
	/// </summary>
	public string CurrentVersion = string.Empty;
	public string FileName;
	public string CurrentMD5;
	public string DiffFileMD5;
	public string TargetMD5;

	public IncrementalUpdateDataInfo()
	{}

	public IncrementalUpdateDataInfo(XmlElement xe)
	{
		if (xe == null)
		{
			return;
		}
		if (xe.HasAttribute("diff_file_name"))
		{
			FileName = xe.GetAttribute("diff_file_name");
		}
		if (xe.HasAttribute("old_pkg_file_md5"))
		{
			CurrentMD5 = xe.GetAttribute("old_pkg_file_md5");
		}
		if (xe.HasAttribute("diff_file_md5"))
		{
			DiffFileMD5 = xe.GetAttribute("diff_file_md5");
		}
		if (xe.HasAttribute("new_pkg_file_md5"))
		{
			TargetMD5 = xe.GetAttribute("new_pkg_file_md5");
		}
		if (xe.HasAttribute("old_pkg_version"))
		{
			CurrentVersion = xe.GetAttribute("old_pkg_version");
		}
	}
}

public class IncrementalUpdateDataConfig : DataConfigBase
{
	private static IncrementalUpdateDataConfig m_Interface;

	private IncrementalUpdateHeadInfo headInfo;
	private List<IncrementalUpdateDataInfo> infoDic = new List<IncrementalUpdateDataInfo>();

	public static IncrementalUpdateDataConfig Singleton()
	{
		if (m_Interface == null)
		{
			// Needs a GameObject named "UserDataConfigInfo" in the scene; the added component is
			// cached for later calls.
			m_Interface = GameObject.Find("UserDataConfigInfo").AddComponent<IncrementalUpdateDataConfig>();
		}
		return m_Interface;
	}

	public void Init(uint PlatformID)
	{
        Debug.Log("开始下载表:"+Application.persistentDataPath+"/IncrementalConfig.xml");
		WebClient client = new WebClient();
		// DownloadFile blocks until it finishes and throws on failure, which skips OnReadNode and
		// leaves the earlier entries in place.
		client.DownloadFile("http://res.game.example/ARaceGame/Package/1.2/Android/Resources/Config/IncrementalConfig.xml", Application.persistentDataPath + "/IncrementalConfig.xml");
		client.Dispose();
        Debug.Log("下载表成功:"+Application.persistentDataPath+"/IncrementalConfig.xml");
		XmlDocument xmlDoc = new XmlDocument();
		// A null resolver stops external DTDs and entities from being fetched during Load.
		xmlDoc.XmlResolver = null;
		xmlDoc.Load(Application.persistentDataPath + "/IncrementalConfig.xml");
		OnReadNode(xmlDoc);
        Debug.Log("---加载表成功---");
	}

	public IncrementalUpdateHeadInfo GetHeadInfo()
	{
		return headInfo;
	}

	public override void OnReadNode(XmlDocument xmlDoc)
	{
		infoDic.Clear();
		headInfo = null;
		// SelectSingleNode returns null without a "root" element, and the foreach cast requires
		// every child to be an XmlElement. If no platform matches, headInfo is left holding the
		// last header parsed.
		XmlNodeList cXmlList = xmlDoc.SelectSingleNode("root").ChildNodes;
		foreach (XmlElement cXmlChild in cXmlList)
		{
			headInfo = new IncrementalUpdateHeadInfo(cXmlChild);
			if (headInfo.PlatformName == DataConfigAppMaster.Singleton().m_Info.GetPlatformName())
			{
                IncrementalUpdateDataInfo tmpdata = new IncrementalUpdateDataInfo();
                tmpdata.CurrentMD5 = string.Empty;
                // The full package is downloaded whole, so the expected hashes of the downloaded
                // file and of the result are both FullMD5.
                tmpdata.DiffFileMD5 = headInfo.FullMD5;
                tmpdata.TargetMD5 = headInfo.FullMD5;
                tmpdata.CurrentVersion = string.Empty;
                tmpdata.FileName = headInfo.FullName;
                infoDic.Add(tmpdata);
				foreach (XmlElement xe in cXmlChild.ChildNodes)
				{
                    IncrementalUpdateDataInfo data = new IncrementalUpdateDataInfo(xe);
					infoDic.Add(data);
				}
				// Stops at the first matching platform; later platform elements are not read.
				return;
			}
		}
	}

	public IncrementalUpdateDataInfo GetTargetIncrementalInfo(string CurrentVersion)
	{
		for (int id = 0; id < infoDic.Count; id++)
		{
			if (infoDic[id].CurrentVersion == CurrentVersion)
			{
				return infoDic[id];
			}
		}
		return null;
	}

	public IncrementalUpdateDataInfo GetTargetIncrementalWithMD5(string CurrentMD5)
	{
		// An empty CurrentMD5 matches the full-package entry first, since it sits at index 0.
		for (int id = 0; id < infoDic.Count; id++)
		{
			if (infoDic[id].CurrentMD5 == CurrentMD5)
			{
				return infoDic[id];
			}
		}
		return null;
	}


	public override void Purge()
	{
		// Only the entry list is cleared; headInfo keeps its value.
		infoDic.Clear();
	}
}
