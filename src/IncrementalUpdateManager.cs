/*
 * Picks the package to download and starts the update UI. SetStartIncrementalUpdate shows the UI,
 * checks the current version against the config, then chooses an origin package: the installed one
 * reported by U3DInstallerManager, then a previously combined package in persistent data, then
 * none, which means a full download. InitDownload looks up the entry and verifies the origin
 * package MD5. It may switch to another entry found by that MD5, or fall back to the full package,
 * and then passes the chosen hashes and URL to InitUpdateUI. IncrementalUpdateDataConfig must be
 * initialised before any of this runs.
 */
using UnityEngine;

public class IncrementalUpdateManager : IncrementalUpdateUI
{
    /// <summary>
    /// Set in Awake, so Singleton returns null until an instance has woken.
    /// </summary>
    static IncrementalUpdateManager m_Interface;

    public static IncrementalUpdateManager Singleton()
    {
        return m_Interface;
    }
    protected override void Awake()
    {
        base.Awake();
        m_Interface = this;
    }

    protected override void Start()
    {
        base.Start();
    }

    public void SetStartIncrementalUpdate(uint PlatformID, string CurrentVersion)
    {
		SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI,"UIIncrementalUpdate");

        IncrementalUpdateDataInfo info = IncrementalUpdateDataConfig.Singleton().GetTargetIncrementalInfo(CurrentVersion);
        // An unknown current version shows a tip with the platform and version and stops before
        // any package check.
        if (info == null)
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT", true), string.Format(Localization.Get("Incremental_14", true), PlatformID, CurrentVersion), new string[] { Localization.Get("UITIP_OK", true) }, null, null, null, true, true));
            return;
        }

        if (IncrementalUpdateDataConfig.Singleton().GetHeadInfo().TargetVersion == CurrentVersion)
        {
            Debug.LogWarning("更新版本号相同，不需要更需!!");
            return;
        }

        string ExistOriginAPKPath = IncrementalTools.GetExistAPKPath(IncrementalUpdateDataConfig.Singleton().GetHeadInfo().PackageName);
        if (string.IsNullOrEmpty(ExistOriginAPKPath))
        {
        	Debug.Log("本地没有检测到原始APK安装包，需要判断是否曾经下载过!!");
        }
        else
        {
        	Debug.Log("本地检测到原始APK安装包!!:"+ExistOriginAPKPath);
        	InitDownload(PlatformID,CurrentVersion,ExistOriginAPKPath);
        	return;
        }
		
		if (!IncrementalTools.GetIsExistOriginAPK())
		{
            Debug.Log("本地没有检测曾经的下载包，需要整包更新!!");
		}
		else
		{
			Debug.Log("本地检测到下载过的APK安装包!!");
			InitDownload(PlatformID,CurrentVersion,IncrementalTools.GetCombineAPKSavePath());
			return;
		}

		// Empty strings select the full-package entry, whose CurrentVersion is empty.
		InitDownload(PlatformID,string.Empty,string.Empty);
    }

	private void InitDownload(uint PlatformID, string CurrentVersion, string ExistOriginAPKPath)
	{
		IncrementalUpdateDataInfo info = IncrementalUpdateDataConfig.Singleton().GetTargetIncrementalInfo(CurrentVersion);
        if (info == null)
        {
    	     // After a diff-entry miss, the full-download call runs first, and the failure tip
    	     // with the original version is still shown once it returns.
    	     if(string.IsNullOrEmpty(CurrentVersion))
    	     {
				Debug.Log("资源表中查找不到整包下载信息!!");
    	     }
			 else
			 {
				Debug.Log("资源表中查找不到拆分包下载信息,尝试切换为整包下载");
  			    InitDownload(PlatformID,string.Empty,string.Empty);
			 }

			SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT", true), Localization.Get("Incremental_15", true)+ "\nPlatID:"+PlatformID+"\nVersion:"+ CurrentVersion, new string[] { Localization.Get("UITIP_OK", true) }, null, null, null, true, true));
            return;
        }

		// 验证原始安装包MD5是否一致
		if (!string.IsNullOrEmpty(CurrentVersion)&&!string.IsNullOrEmpty(ExistOriginAPKPath))
		{
		    string ExistMD5 = string.Empty;
		 	// For paths containing "data/app", the MD5 comes from U3DInstallerManager instead of
		 	// hashing the file here.
		 	if (!ExistOriginAPKPath.Contains("data/app"))
	 		{
	 			ExistMD5 = MD5ByPathName(ExistOriginAPKPath);
	 		}
	 		else
	 		{
	 			ExistMD5 = IncrementalTools.GetOriginAPKMD5();
	 		}

		    if(info.CurrentMD5 != ExistMD5)
		    {
		        Debug.Log("缓存文件MD5为:"+ExistMD5);
		        Debug.Log("表文件中原包MD5为:"+info.CurrentMD5);
		        // Check local md5 version is latest if true then swich [Current]==[Target] else swich [Current] == [CacheFileVersion]
	            info = IncrementalUpdateDataConfig.Singleton().GetTargetIncrementalWithMD5(ExistMD5);
	            if (info == null)
	            {
  			        Debug.LogWarning("本地缓存的APK文件MD5检验不匹配，需要整包更新!!");
		        	InitDownload(PlatformID,string.Empty,string.Empty);
		        	return;
	            }

	            if(info.CurrentVersion == string.Empty)
	            {
	            	Debug.Log("检测到本地缓存版本为最新，将配置表数据替换为全包下载数据，继续下载!!");
	            }
	            else
	            {
	            	Debug.Log("检测到本地缓存版本为历史可用版本，将配置表更新为历史版本更新数据，继续下载!!");
	            	CurrentVersion = info.CurrentVersion;
	            }
		    }
		}

		// The download URL is the header's FullURL joined directly to the entry's FileName, so
		// FullURL must end with a separator.
		InitUpdateUI(CurrentVersion, IncrementalUpdateDataConfig.Singleton().GetHeadInfo().TargetVersion, info.DiffFileMD5, info.TargetMD5, ExistOriginAPKPath, IncrementalUpdateDataConfig.Singleton().GetHeadInfo().FullURL + info.FileName);
	}

	public string GetPackageMD5()
	{
		string ExistOriginAPKPath = U3DInstallerManager.GetOriginAPKPath();
		// Returns an empty string when no origin package path is known, or when hashing fails.
		if (!string.IsNullOrEmpty(ExistOriginAPKPath))
		{
			return MD5ByPathName(ExistOriginAPKPath);
		}
		return string.Empty;
	}
}
