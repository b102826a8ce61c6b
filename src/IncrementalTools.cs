/*
 * Static helpers that build the local paths used by the incremental update and keep the local
 * version under the "IncrementalUpdate_LocalVersion" PlayerPrefs key. Every save path sits under
 * Application.persistentDataPath. Lookups of the origin package path and its MD5 go to
 * U3DInstallerManager.
 */
using UnityEngine;
using System.IO;

// Incremental Update Tools Class
public class IncrementalTools : MonoBehaviour {


  public static bool GetIsExistOriginAPK()
  {
	   // 加入DownLoad的文件存在判断。避免重新下载
       return File.Exists(GetCombineAPKSavePath());
  }

  public static string GetExistAPKPath(string PackageName)
  {
      // PackageName is ignored; the path comes from U3DInstallerManager alone.
      return U3DInstallerManager.GetOriginAPKPath();
  }

  public static string GetOriginAPKMD5()
  {
      return U3DInstallerManager.GetOriginAPKMD5();
  }

  public static string GetLocalSavePath()
  {
      return Application.persistentDataPath;
  }

  // 提供正常合包流程和下载失败时向服务器补救提交Version的功能
  public static string GetLocalSaveVersion()
  {
		// Returns an empty string when no version has been saved.
		return PlayerPrefs.GetString("IncrementalUpdate_LocalVersion", string.Empty);
  }

  public static string GetCombineAPKSavePath() // 整包的位置,断开恢复完成时使用
  {
	  return GetLocalSavePath()+"/"+GetCombineAPKSaveName();
  }
  public static string GetCombineTempAPKSavePath() // 临时合包位置
  {
      return GetLocalSavePath()+"/RaceTemp.apk";
  }

  public static string GetCombineAPKSaveName()
  {
      return "Race.apk";
  }

  public static void SetLocalSaveVersion(string CurrentVersion)
  {
		PlayerPrefs.SetString("IncrementalUpdate_LocalVersion",CurrentVersion);
  }

  public static string GetIncrementalUpdateAPKName(string CurrentVersion,string TargetVersion)
  {
	  // Example: "1.0" and "1.1" give "1.0_To_1.1".
	  return CurrentVersion +"_To_"+TargetVersion;
  }

}
