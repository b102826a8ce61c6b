using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Loads every asset the client uses by name: screen prefabs ("UI/"), cars ("Car/"), effects
/// ("Effect/"), scenes and scene parts, icons and textures ("Texture/<kind>/"), and config text
/// either from Resources ("Config/") or from the downloaded config bundles
/// (&lt;persistent&gt;/Resources/Config/&lt;first letter&gt;.asset). Prefabs and textures are
/// cached by path, so each is loaded once; callers instantiate the returned prefab themselves.
/// </summary>
public class ResourcesManager : Controller
{
    public const string UI_PATH = "UI/";
    public const string CAR_PATH = "Car/";
    public const string EFFECT_PATH = "Effect/";
    public const string SCENE_PATH = "Scene/";
    public const string TEXTURE_PATH = "Texture/";
    public const string CONFIG_PATH = "Config/";

    private static ResourcesManager m_Instance = null;

    private Dictionary<string, Object> m_ObjectCache = new Dictionary<string, Object>();
    /// <summary>
    /// Open config bundles by file; kept until ClearConfigAssetBundle, because every table of one
    /// first letter reads the same bundle.
    /// </summary>
    private Dictionary<string, AssetBundle> m_ConfigBundles = new Dictionary<string, AssetBundle>();

    /// <summary>
    /// Returns null until Awake has run.
    /// </summary>
    public static ResourcesManager Singleton()
    {
        return m_Instance;
    }

    void Awake()
    {
        m_Instance = this;
    }

    /// <summary>
    /// Path of a config file under the Resources folders, e.g. "Config/AppPlat.xml".
    /// </summary>
    public static string GetTextAssetResourcesPath(string vName)
    {
        return CONFIG_PATH + vName;
    }

    /// <summary>
    /// Path of scene stuff under the Resources folders, e.g. "SceneStuff/Scene_0_1_Mesh".
    /// </summary>
    public static string GetSceneResourcesPath(string vName)
    {
        return vName;
    }

    private Object LoadCached(string vPath, System.Type vType)
    {
        Object vObj;
        if (m_ObjectCache.TryGetValue(vPath, out vObj) && vObj != null)
        {
            return vObj;
        }
        vObj = Resources.Load(vPath, vType);
        if (vObj == null)
        {
            LogManager.LogWarning("ResourcesManager: can not load " + vPath);
            return null;
        }
        m_ObjectCache[vPath] = vObj;
        return vObj;
    }

    #region 预设
    /// <summary>
    /// The prefab of a screen; UIManager instantiates it once.
    /// </summary>
    public GameObject LoadUIObj(string vName)
    {
        return LoadCached(UI_PATH + vName, typeof(GameObject)) as GameObject;
    }

    public GameObject LoadGameCarObj(string vName, bool vInResources = true)
    {
        return LoadCached(CAR_PATH + vName, typeof(GameObject)) as GameObject;
    }

    public GameObject LoadGameEffectObj(string vName)
    {
        return LoadCached(EFFECT_PATH + vName, typeof(GameObject)) as GameObject;
    }

    /// <summary>
    /// A map prefab or a part of it ("SceneStuff/&lt;map&gt;_Mesh"). Outside Resources it is read from
    /// the downloaded bundle &lt;persistent&gt;/Resources/&lt;path&gt;.asset; vID names the level
    /// asking, for the log.
    /// </summary>
    public GameObject LoadGameSceneObj(string vPath, bool vInResources, long vID = 0)
    {
        if (vInResources)
        {
            return LoadCached(vPath.StartsWith("SceneStuff/") ? vPath : SCENE_PATH + vPath, typeof(GameObject)) as GameObject;
        }
        Object vObj;
        if (m_ObjectCache.TryGetValue(vPath, out vObj) && vObj != null)
        {
            return vObj as GameObject;
        }
        string vFile = FileUtils.GetDownloadedFilePath("Resources/" + GetSceneResourcesPath(vPath) + ".asset");
        if (!File.Exists(vFile))
        {
            LogManager.LogWarning("ResourcesManager: level " + vID + " has no " + vFile);
            return null;
        }
        AssetBundle vBundle = AssetBundle.CreateFromFile(vFile);
        string vName = Path.GetFileName(vPath);
        if (vBundle.Contains(vName))
        {
            vObj = vBundle.Load(vName);
        }
        vBundle.Unload(false);
        if (vObj != null)
        {
            m_ObjectCache[vPath] = vObj;
        }
        return vObj as GameObject;
    }

    public Object LoadRaceStartBGTextureIconInResources(string vName)
    {
        return LoadCached(TEXTURE_PATH + "RaceStartBG/" + vName, typeof(GameObject));
    }
    #endregion

    #region 贴图
    /// <summary>
    /// A texture of one kind. Unless vInResources, a downloaded &lt;persistent&gt;/Resources/Texture/
    /// &lt;name&gt;.png comes first (DownLoadManager puts updated textures there); otherwise, and when
    /// there is none, the copy inside Resources.
    /// </summary>
    private Texture LoadTexture(string vKind, string vName, bool vInResources)
    {
        if (string.IsNullOrEmpty(vName))
        {
            return null;
        }
        string vPath = TEXTURE_PATH + vKind + "/" + vName;
        if (!vInResources)
        {
            Object vObj;
            if (m_ObjectCache.TryGetValue("file:" + vPath, out vObj) && vObj != null)
            {
                return vObj as Texture;
            }
            string vFile = FileUtils.GetDownloadedFilePath("Resources/" + TEXTURE_PATH + vName + ".png");
            if (File.Exists(vFile))
            {
                Texture2D vTexture = new Texture2D(2, 2);
                vTexture.LoadImage(File.ReadAllBytes(vFile));
                vTexture.name = vName;
                m_ObjectCache["file:" + vPath] = vTexture;
                return vTexture;
            }
        }
        return LoadCached(vPath, typeof(Texture2D)) as Texture;
    }

    public Texture LoadIconAttrTexture(string vName, bool vInResources = false)
    {
        return LoadTexture("IconAttr", vName, vInResources);
    }

    public Texture LoadIconCarTexture(string vName, bool vInResources = false)
    {
        return LoadTexture("IconCar", vName, vInResources);
    }

    public Texture LoadIconItemTexture(string vName, bool vInResources = false)
    {
        return LoadTexture("IconItem", vName, vInResources);
    }

    public Texture LoadIconGirlTexture(string vName, bool vInResources = false)
    {
        return LoadTexture("IconGirl", vName, vInResources);
    }

    public Texture LoadIconGirl2Texture(string vName)
    {
        return LoadTexture("IconGirl2", vName, false);
    }

    public Texture LoadIconVipTexture(string vName, bool vInResources = false)
    {
        return LoadTexture("IconVip", vName, vInResources);
    }

    public Texture LoadIconCupTexture(string vName, bool vInResources = false)
    {
        return LoadTexture("IconCup", vName, vInResources);
    }

    public Texture LoadIconAchievementTexture(string vName, bool vInResources = false)
    {
        return LoadTexture("IconAchievement", vName, vInResources);
    }

    public Texture LoadShopIconTexture(string vName, bool vInResources = false)
    {
        return LoadTexture("IconShop", vName, vInResources);
    }

    public Texture LoadIconDriverTexture(string vName)
    {
        return LoadTexture("IconDriver", vName, false);
    }

    public Texture LoadIconGraphTex(string vName)
    {
        return LoadTexture("IconGraph", vName, false);
    }

    public Texture LoadIconMainUnitTex(string vName)
    {
        return LoadTexture("IconMainUnit", vName, false);
    }

    public Texture LoadIconTitleTexture(string vName)
    {
        return LoadTexture("IconTitle", vName, false);
    }

    public Texture LoadCarTextureIconInResources(string vName)
    {
        return LoadTexture("Car", vName, true);
    }

    public Texture LoadCareerMapTextureIconInResources(string vName)
    {
        return LoadTexture("CareerMap", vName, true);
    }

    public Texture LoadDefaultPortraitTextureIconInResources(string vName)
    {
        return LoadTexture("DefaultPortrait", vName, true);
    }

    public Texture LoadMapBGTextureInResources(string vName)
    {
        return LoadTexture("MapBG", vName, true);
    }

    public Texture LoadRaceBGTextureIconInResources(string vName)
    {
        return LoadTexture("RaceBG", vName, true);
    }

    public Texture LoadRaceTextureIconInResources(string vName)
    {
        return LoadTexture("Race", vName, true);
    }

    public Texture LoadSmallMapTextureIconInResources(string vName)
    {
        return LoadTexture("SmallMap", vName, true);
    }

    public Texture LoadTagTextureInResources(string vName)
    {
        return LoadTexture("Tag", vName, true);
    }

    public Texture LoadTextureIconDriverTextureInResources(string vName)
    {
        return LoadTexture("Driver", vName, true);
    }
    #endregion

    #region 配置
    /// <summary>
    /// Hands the config text asset vName to vCallBack: from Resources ("Config/&lt;name&gt;") when
    /// vInResources, else from the downloaded bundle named by the first letter of vName. Nothing is
    /// called back when the asset is not found.
    /// </summary>
    public IEnumerator LoadTextAsset(string vName, OnTxtLoadedCallbacl vCallBack, bool vInResources)
    {
        TextAsset vText = null;
        if (vInResources)
        {
            vText = Resources.Load(GetTextAssetResourcesPath(vName), typeof(TextAsset)) as TextAsset;
        }
        else
        {
            string vFile = FileUtils.GetDownloadedFilePath("Resources/" + GetTextAssetResourcesPath(vName.Substring(0, 1) + ".asset"));
            AssetBundle vBundle;
            if (!m_ConfigBundles.TryGetValue(vFile, out vBundle))
            {
                vBundle = AssetBundle.CreateFromFile(vFile);
                m_ConfigBundles[vFile] = vBundle;
            }
            if (vBundle != null && vBundle.Contains(vName))
            {
                vText = vBundle.Load(vName) as TextAsset;
            }
        }
        if (vText != null)
        {
            vCallBack(vText);
        }
        else
        {
            LogManager.LogWarning("ResourcesManager: no text asset " + vName);
        }
        yield break;
    }

    /// <summary>
    /// Closes the config bundles once all tables are read (end of LoadProgressManager.Load).
    /// </summary>
    public void ClearConfigAssetBundle()
    {
        foreach (AssetBundle vBundle in m_ConfigBundles.Values)
        {
            if (vBundle != null)
            {
                vBundle.Unload(false);
            }
        }
        m_ConfigBundles.Clear();
    }
    #endregion
}
