/*
 * Loads one named object from an asset bundle file on disk, or returns null if the file or name is
 * missing. The bundle is then unloaded with false, so the loaded object stays usable.
 */
using UnityEngine;
using System.IO;

public class AssetBundleManager : MonoBehaviour {
	
	private static AssetBundleManager pInterface = null;
	
    public static AssetBundleManager Singleton()
    {
		return pInterface;
	}
	
	void Awake () {
		pInterface = this;
	}
	
	public object GetSingleObject(string vDataPath ,string vObjName)
	{
		object tmpObj = null;
		
		if(File.Exists(vDataPath)==false){
            return tmpObj;
        }
		
		AssetBundle tmpAssetbundle = AssetBundle.CreateFromFile(vDataPath);
		
		if(tmpAssetbundle.Contains(vObjName)){
			tmpObj = tmpAssetbundle.Load(vObjName);
		}
		tmpAssetbundle.Unload(false);
		
		return tmpObj;
	}

}
