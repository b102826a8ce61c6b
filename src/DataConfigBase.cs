/*
 * Loads a named XML config, first from a text asset and otherwise from a downloaded .xml file, and
 * passes the parsed document to the subclass's OnReadNode. InitWithName is a coroutine that runs
 * these steps in order. IsInitConfig records whether the asset path produced text, which decides
 * whether the file fallback runs. Static counters sum load times across all configs.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using System.IO;
using System;
using System.Collections.Generic;

/// <summary>
/// inherit from mono and has static member ?
/// </summary>
public abstract class DataConfigBase : MonoBehaviour {

	public static int NumberA = 0;
	public static int NumberB = 0;
	protected bool m_InResourcs;
	protected bool m_isReader;
	
	public static  float LoadTimeText=0;
	
	public static  float LoadTimeDocument=0;
	
	public static  float WWWLoadTime=0;
	
	bool IsInitConfig = false;
	
	public IEnumerator InitWithName(string xmlName, bool IsLocal = false, bool isReader = false)
	{
		m_InResourcs = IsLocal;
		m_isReader = isReader;
		
		TextAsset Target = null;
		if (m_InResourcs )
		{
			yield return StartCoroutine( ResourcesManager.Singleton().LoadTextAsset(xmlName, OnTxtLoadedAsset, true));
		}
		else
		{
			// The asset path is built from only the first character of xmlName plus ".asset", so
			// whether that one file exists decides whether the asset load is tried.
			string afilePath = FileUtils.GetDownloadedFilePath("Resources/" + ResourcesManager.GetTextAssetResourcesPath(xmlName.Substring(0,1) + ".asset"));
			
			if (System.IO.File.Exists(afilePath))
			{	
				yield return StartCoroutine(ResourcesManager.Singleton().LoadTextAsset(xmlName, OnTxtLoadedAsset, false));
			}
			else
			{
				LogManager.Log("can not find (" + afilePath + ".asset)    so read " + xmlName + ".xml");
			}
		}
		// Falls back to the .xml file only when no asset with non-empty text was read.
		// IsInitConfig is never reset, so once it is set on this component, later calls skip the
		// fallback.
		if(!IsInitConfig)
		OnTxtLoadedLocal(xmlName);
		
	}
	
	
	private void OnTxtLoadedAsset(TextAsset Target)
	{
		// With m_isReader set, the document goes to the XmlTextLoader overload of OnReadNode,
		// whose base version does nothing.
		if (m_isReader)
		{
			float time = Time.realtimeSinceStartup;
			
			XmlTextLoader doc = new XmlTextLoader(Target.text,XmlNodeType.Document);
			
			if (doc == null)
				throw new Exception("No Text Loader File:" + Target.name);
			
			OnReadNode(doc);

			LoadTimeText += Time.realtimeSinceStartup - time;			
		}
		else
		{
			
			float Starttime = Time.realtimeSinceStartup;
			XmlDocument doc = new XmlDocument();
			// A null resolver stops XmlDocument from fetching external DTDs or entities.
			doc.XmlResolver = null;
			// Empty text is not parsed and leaves IsInitConfig false, so the local file is tried
			// next.
			if (!string.IsNullOrEmpty(Target.text))
			{
				doc.LoadXml(Target.text);
				OnReadNode(doc);
			}
			LoadTimeDocument += Time.realtimeSinceStartup - Starttime;
		}
		if(!string.IsNullOrEmpty(Target.text))
			IsInitConfig = true;
	}

	private void OnTxtLoadedLocal(string xmlName)
	{
			string afilePath = FileUtils.GetDownloadedFilePath("Resources/" + ResourcesManager.GetTextAssetResourcesPath(xmlName + ".xml"));
		
		// With no file, OnReadNode is not called and the subclass keeps its earlier state.
		if (!System.IO.File.Exists(afilePath))
		{
            LogManager.Log("filePath:" + afilePath + " not exists");
          return;
        }
		
		
		
		if (m_isReader)
		{
			float time = Time.realtimeSinceStartup;
			
			XmlTextLoader doc = new XmlTextLoader(afilePath);
			
			if (doc == null)
				throw new Exception("No Text Loader File:" + afilePath);
			
			OnReadNode(doc);
			
			LoadTimeText += Time.realtimeSinceStartup - time;			

		}
		else
		{
			float Starttime = Time.realtimeSinceStartup;
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.Load(afilePath);
			
			OnReadNode(doc);
			
			LoadTimeDocument += Time.realtimeSinceStartup - Starttime;
		}
	}

	public virtual void OnReadNode(XmlTextLoader reader)
	{

	}


	public abstract void OnReadNode(XmlDocument xmlDoc);
	
	public virtual bool IsInResources()
	{
		
		return m_InResourcs;
	}
	public abstract void Purge();

    public static string UnicodeAnd = "\\u0026";
	
	public static bool ContainsUnicodeAnd(string vStr)
	{
		return vStr.Contains(UnicodeAnd);
	}
	
    public static string UrlFromXMLString(string vStr)
    {
		return vStr.Replace(@UnicodeAnd, "&");
    }
}
