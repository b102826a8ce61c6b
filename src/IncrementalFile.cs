/*
 * Writes a downloaded file to disk batch by batch and works out, from files already on disk and
 * PlayerPrefs records, where an interrupted update should resume. InitDownloadStateFileState
 * checks three files in turn by MD5: the combined package, the temporary combined package and the
 * downloaded file. It sends a step-change event for the first match; if none matches, it
 * reconciles the "DownloadProgress", "DownloadLength" and "DownloadFileName" keys with mFileName.
 * ProcessFragments appends each batch to mFileName before passing it to the base class, so
 * mFileName must be set before fragments arrive. MD5ByPathName returns a lowercase hex digest and
 * falls back to U3DInstallerManager.GetMD5 when reading fails.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;

public class IncrementalFile : IncrementalDownload {

	/// <summary>
	/// Path that ProcessFragments appends to and that the recovery checks test; it is empty until
	/// something assigns it.
	/// </summary>
	protected string mFileName = string.Empty;

	/// <summary>
	/// FilePath is not used here; streaming starts from URL alone.
	/// </summary>
	protected void StartDownload(string URL,string FilePath)
	{
	   StreamLargeFile(URL);
	}
	public void DeleteFileWithPath(string FileName)
	{
		if (File.Exists(FileName))
		{
			File.Delete(FileName);
		}
	}
	/// <summary>
	/// Example: URL "a/b/pkg.apk" with FilePath "/data/" gives "/data/pkg.apk". A URL with no '/'
	/// gives LastIndexOf -1, so the whole URL is appended. FilePath is joined as-is, so it must end
	/// with a separator.
	/// </summary>
	public string GetFileName(string URL,string FilePath)
	{
		Debug.Log("Download URL:"+URL+"||Save Local:"+FilePath+URL.Substring(URL.LastIndexOf("/") + 1));
		return FilePath+URL.Substring(URL.LastIndexOf("/") + 1);
	}

	protected bool CheckIsFileCacheError(string FileName)
	{
		// A missing "DownloadProgress" key counts as 0, and a missing file also has length 0, so
		// no file and no record is treated as consistent.
		if(GetFileLength(FileName)!= (PlayerPrefs.HasKey("DownloadProgress")?PlayerPrefs.GetInt("DownloadProgress"):0))
		   return true;

		return false;
	}
	protected void InitDownloadStateFileState(string FileName,string TargetMD5,string DiffFileMD5)
	{
	   Debug.Log("初始化更新状态，本地地址为:"+FileName+"\n整包的MD5为"+TargetMD5+"\n拆分包的MD5为"+DiffFileMD5);
	   // Checks run from the most finished state to the least, so a combined package wins over a
	   // downloaded diff file. Each hash is computed only when its file exists, because &&
	   // short-circuits.
	   if(File.Exists(IncrementalTools.GetCombineAPKSavePath())&&TargetMD5 == MD5ByPathName(IncrementalTools.GetCombineAPKSavePath()))
	   {
         Debug.Log("---检测到完整安装包已经存在，开始安装流程---");
		 Step = 5;
	     SendEvent(GameEvent.SysEvent.EVENT_SYS_INCREMENTAL_STEP_CHANGE, Step);
	   }
	   else
	   if(File.Exists(IncrementalTools.GetCombineTempAPKSavePath())&&TargetMD5 == MD5ByPathName(IncrementalTools.GetCombineTempAPKSavePath()))
	   {
	     Debug.Log("---检测到合包已经完成，进入合包后处理阶段---");
           Step = 4;

	     SendEvent(GameEvent.SysEvent.EVENT_SYS_INCREMENTAL_STEP_CHANGE, Step);
	   }
	   else
	   if(File.Exists(FileName)&&DiffFileMD5 == MD5ByPathName(FileName))
	   {
	     Debug.Log("---检测到安装包已经下载完成，开始合包流程---");
	     Step = 3;
	     SendEvent(GameEvent.SysEvent.EVENT_SYS_INCREMENTAL_STEP_CHANGE, Step);
	   }
	   else
	   {
	   	 Debug.Log ("---未检测到完成安装包或者拆分包下载完成，进入正常下载流程---");
	   	 // The step is 0 when request is null and 1 otherwise.
	   	 if (request == null)
	   	 {
	   	 	Step = 0;
			 SendEvent(GameEvent.SysEvent.EVENT_SYS_INCREMENTAL_STEP_CHANGE, Step);
	   	 }
	   	 else
	   	 {
	   	 	Step = 1;
			SendEvent(GameEvent.SysEvent.EVENT_SYS_INCREMENTAL_STEP_CHANGE, Step);
	   	 }
	     
		 // 容灾处理
	     if(!File.Exists(mFileName)&&PlayerPrefs.HasKey("DownloadProgress"))
		 {
           Debug.Log("存在下载记录，但不存在下载文件，重新下载!!");
		   ClearLastDownload();
		   PlayerPrefs.DeleteKey("DownloadProgress");
           if(PlayerPrefs.HasKey("DownloadLength"))
			  PlayerPrefs.DeleteKey("DownloadLength");
		 }
		 else
		 if(File.Exists(mFileName)&&!PlayerPrefs.HasKey("DownloadProgress"))
		 {
           Debug.Log("存在下载文件，但不存在下载记录，重新下载!!");
		   ClearLastDownload();
		 }
	     else
	     if(PlayerPrefs.HasKey("DownloadFileName")&&PlayerPrefs.GetString("DownloadFileName")!=FileName)
	     {
		   Debug.Log("缓存的历史下载文件和当前下载文件不符，重新下载!!");

		   ClearLastDownload();
		   if(PlayerPrefs.HasKey("DownloadProgress"))
		    PlayerPrefs.DeleteKey("DownloadProgress");
		   if(PlayerPrefs.HasKey("DownloadLength"))
			PlayerPrefs.DeleteKey("DownloadLength");
	     }


	     // The name is stored only when absent, so it is rewritten after ClearLastDownload has
	     // removed the old key.
	     if(!PlayerPrefs.HasKey("DownloadFileName"))
		   PlayerPrefs.SetString("DownloadFileName",FileName);

	       Debug.Log("缓存当前下载信息成功!!");
	   }
	} 

	protected void ClearLastDownload()
	{
		if(PlayerPrefs.HasKey("DownloadFileName"))
		{
			try
			{
				// The key is deleted before the file, so if File.Delete throws, the error is
				// logged and the key stays removed.
				string OldFileName =  PlayerPrefs.GetString("DownloadFileName");
				PlayerPrefs.DeleteKey("DownloadFileName");
				if(File.Exists(OldFileName))
				 File.Delete(OldFileName);
			}
			catch(Exception Error)
			{
				Debug.LogError("Delete Last Download File Error:"+ Error);
			}
		}
	}

	protected void RenameFile(string FilePath,string TargetPath)
	{
		// 加入文件改名功能
		try
		{
		   // File.Move throws when the target exists, so an existing target is deleted first. Any
		   // failure is logged and returns before the success log.
		   if(File.Exists(TargetPath))
		   {
			 Debug.Log("整包文件改名操作中，目标文件已经存在，先删除再操作!!");
			 File.Delete(TargetPath);
		   }

		   File.Move(FilePath,TargetPath);
		}
		catch(Exception Error)
		{
			Debug.LogError("整包文件改名操作中，遇到错误:"+ Error);
			return;
		}
		Debug.Log("修改整包文件名成功!!");
	}

	protected long GetFileLength(string FileName)
	{
		if(File.Exists(FileName))
		{
			// Append mode on an existing file creates nothing and seeks to the end; Length gives
			// the byte count.
			using (FileStream fs = new FileStream(FileName,FileMode.Append))
			{
			   return fs.Length;
			}
		}
		else
		{
          return 0;
		}
	}
	protected override void ProcessFragments(List<byte[]> fragments)
	{
        // Null or empty batches skip the write but still reach base.ProcessFragments. The flush
        // after each fragment pushes its bytes to disk before the next one is written.
        if (fragments != null && fragments.Count > 0)
        {
            using (FileStream fs = new FileStream(mFileName, FileMode.Append))
            {
                for (int i = 0; i < fragments.Count; ++i)
                {
                    fs.Write(fragments[i], 0, fragments[i].Length);
					fs.Flush();
                }
            }
        }
        base.ProcessFragments(fragments);
	}
	////////////////////////////////// MD5Filer

	public string MD5ByPathName(string pathName)
	{
      try
      {
      // FileMode.Open throws on a missing file, which sends control to the fallback in the catch
      // block.
      FileStream file = new FileStream(pathName, System.IO.FileMode.Open);
      MD5 md5 = new MD5CryptoServiceProvider();
      byte[] retVal = md5.ComputeHash(file);
      file.Close();
 
      System.Text.StringBuilder sb = new System.Text.StringBuilder();
      // Each byte becomes two lowercase hex characters, so MD5's 16 bytes give a 32-character
      // string.
      for (int i = 0; i < retVal.Length; i++)
      {
          sb.Append(retVal[i].ToString("x2"));
      }
      return sb.ToString();
      }
      catch (Exception ex)
      {
          string sIncrementalMD5 = U3DInstallerManager.GetMD5(pathName);
          // When the fallback also yields nothing, an empty string is returned, which never equals
          // a non-empty expected hash.
          if (string.IsNullOrEmpty(sIncrementalMD5))
          {
              Debug.Log("MD5ByPathName() fail,error:" + ex.Message);
              return string.Empty;
          }
          return sIncrementalMD5;
      }
	}
}
