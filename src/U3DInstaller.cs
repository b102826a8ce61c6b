using UnityEngine;


/// <summary>
/// 差异更新安装器
/// </summary>
public class U3DInstallerManager : MonoBehaviour 
{
	private static OnCombinePackageCallbackDelegate m_CallBack;

	private static string m_OriginAPKMD5 = "";
	
	/// <summary>
	/// 可用空间大小
	/// </summary>
	private static float m_AvalibleSize = 1000;

	private static string GameObjectName = "";
	
	void Awake()
	{
		// Passed to the native merge as the receiving object's name, so onU3DInstaller can get the
		// result; this must run before CombinePackage.
		GameObjectName = gameObject.name;
	}
	
	/// <summary>
	/// 获取可用的空间大小 ，单位MB
	/// </summary>
	/// <returns>
	/// The avalible size.
	/// </returns>
	public static float GetAvalibleSize()
	{
		return m_AvalibleSize;
	}
	
	
	void Start()
	{
		//检查可用空间
		if(Application.platform ==  RuntimePlatform.Android)
		{
			using (AndroidJavaClass jc = new AndroidJavaClass("com.belravel.diffupdate.U3DInstaller")) 
	        { 
	            Debug.Log("StartCall"); 
	            // Integer division gives whole MB, truncated: 1572864 bytes become 1. Off Android
	            // this stays at 1000.
	            m_AvalibleSize =  jc.CallStatic<long>("GetAvalibleSize") / 1048576L; //转换单位
				
				Debug.Log("可用空间大小为：" + m_AvalibleSize + "MB");
	        }
		}
		
	}
	
	/// <summary>
	/// 获取原始安装包的MD5
	/// </summary>	
	public static string GetOriginAPKMD5()
	{
		return m_OriginAPKMD5;
	}
	
	/// <summary>
	/// 合并安装包
	/// </summary>
	/// <param name='OldPath'>
	/// 原包路径 
	/// </param>
	/// <param name='DiffPath'>
	/// 差异包路径
	/// </param>
	/// <param name='NewPath'>
	/// 合并后新生成的包存放路径
	/// </param>
    /// <param name="TargetMD5">
    /// 目标MD5
    /// </param>
	public static void CombinePackage(string OldPath , string DiffPath ,string NewPath,string TargetMD5, OnCombinePackageCallbackDelegate pCallBack)
	{
		if(Application.platform ==  RuntimePlatform.Android)
		{
			// Only one callback is kept; a second merge replaces the first one's callback.
			m_CallBack = pCallBack;
			using (AndroidJavaClass jc = new AndroidJavaClass("com.belravel.diffupdate.U3DInstaller")) 
	        { 
	            Debug.Log("StartCall"); 
	            jc.CallStatic("makeNewPkgFromOldPkgAndDiff",GameObjectName, OldPath, DiffPath, NewPath,TargetMD5); 
	        }
		}
	}
	
	
	/// <summary>
	/// 安装APK
	/// </summary>
	/// <param name='APKPath'>
	/// 新APK的路径
	/// </param>
	public static void InstallPackage(string APKPath)
	{
		if(Application.platform ==  RuntimePlatform.Android)
		{
			using (AndroidJavaClass jc = new AndroidJavaClass("com.belravel.diffupdate.U3DInstaller")) 
	        { 
	            Debug.Log("StartCall"); 
	            jc.CallStatic("installNewPackage",APKPath); 
	        }
		}
	}
	
	/// <summary>
	/// 获取MD5码
	/// </summary>
	/// <returns>
	/// The MD5.
	/// </returns>
	/// <param name='APKPath'>
	/// APK的路径
	/// </param>
	public static string GetMD5(string APKPath)
	{
		if(Application.platform ==  RuntimePlatform.Android)
		{
			using (AndroidJavaClass jc = new AndroidJavaClass("com.belravel.diffupdate.U3DInstaller")) 
	        { 
	            Debug.Log("StartCall"); 
	            return jc.CallStatic<string>("GetMD5ByPath",APKPath);
	        }
		}
		// Empty off Android.
		return "";
	}
	
	/// <summary>
	/// 获取原始安装的APK的路径
	/// </summary>
	/// <returns>
	/// The origin APK path.
	/// </returns>
	public static string GetOriginAPKPath()
	{
		if(Application.platform ==  RuntimePlatform.Android)
		{
			using (AndroidJavaClass jc = new AndroidJavaClass("com.belravel.diffupdate.U3DInstaller")) 
	        { 
	            Debug.Log("StartCall"); 
	            string str = jc.CallStatic<string>("GetIsExistsAPK");
				string[] AllStr = str.Split('|');
				// Reply reads "flag|path|md5", and a flag of "0" means no package. Only this call
				// sets m_OriginAPKMD5.
				if(AllStr.Length > 0 &&  AllStr[0] != "0")   //如果存数APK
				{
					m_OriginAPKMD5 = AllStr[2];
					Debug.Log("原始包MD5为:" + m_OriginAPKMD5);
					return AllStr[1] ;
				}
	        }
		}
		return "";
	}
	
	
	/// <summary>
	/// Receives the merge state from the native side by object name. m_CallBack must already be set
	/// by CombinePackage, or invoking it throws.
	/// </summary>
	void  onU3DInstaller(string str)
	{
		m_CallBack(str);	
	}
 }
