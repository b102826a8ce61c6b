using System;
using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// One portrait to fetch: the user it belongs to and the picture's URL (e.g. a platform
/// account's small picture).
/// </summary>
public class PortraitData
{
    public uint m_iDataId;
    public string m_sLoadURL;
}

/// <summary>
/// Portraits. Players pick one of the preset portraits (pic id, shipped as DefaultPortrait
/// textures); a platform account's own picture is downloaded to
/// persistentDataPath/Portrait/&lt;user id&gt;.png, announced with Event_Tencent_REP_LoadedPortrait
/// (argument: the user id) and read back through GetPortraitFile.
/// </summary>
public class LoadingPortraitToLocation : Controller
{
    public const string PORTRAIT_PATH = "Portrait/";

    // Downloaded portraits not refreshed for this many days are deleted at start.
    private const int INACTIVE_DAYS = 7;

    private static LoadingPortraitToLocation m_Interface;

    public static LoadingPortraitToLocation Singleton()
    {
        if (m_Interface == null)
        {
            GameObject vObj = new GameObject("LoadingPortraitToLocation");
            DontDestroyOnLoad(vObj);
            m_Interface = vObj.AddComponent<LoadingPortraitToLocation>();
        }
        return m_Interface;
    }

    public static string GetPortraitPath(uint vUserId)
    {
        return FileUtils.GetDownloadedFilePath("/" + PORTRAIT_PATH + vUserId + ".png");
    }

    /// <summary>
    /// The preset portrait of that pic id, or null when there is none.
    /// </summary>
    public Texture2D LoadingPictureByUserIdWithReturn(uint vPicId)
    {
        return ResourcesManager.Singleton().LoadDefaultPortraitTextureIconInResources(vPicId.ToString()) as Texture2D;
    }

    public void LoadingPicture(PortraitData vPortrait)
    {
        if (vPortrait == null || string.IsNullOrEmpty(vPortrait.m_sLoadURL))
        {
            return;
        }
        StartCoroutine(Download(vPortrait));
    }

    IEnumerator Download(PortraitData vPortrait)
    {
        WWW w = new WWW(vPortrait.m_sLoadURL);
        yield return w;
        if (w.error != null)
        {
            LogManager.LogWarning("portrait download failed: " + vPortrait.m_sLoadURL + " " + w.error);
            yield break;
        }
        string vPath = GetPortraitPath(vPortrait.m_iDataId);
        Directory.CreateDirectory(Path.GetDirectoryName(vPath));
        File.WriteAllBytes(vPath, w.bytes);
        GetPortraitFile.Singleton().Remove(vPortrait.m_iDataId);
        SendEvent(GameEvent.EventTencent.Event_Tencent_REP_LoadedPortrait, vPortrait.m_iDataId);
    }

    public void DeleteInactivePortrait()
    {
        string vDir = FileUtils.GetDownloadedFilePath("/" + PORTRAIT_PATH);
        if (!Directory.Exists(vDir))
        {
            return;
        }
        foreach (string vFile in Directory.GetFiles(vDir, "*.png"))
        {
            if ((DateTime.Now - File.GetLastWriteTime(vFile)).TotalDays > INACTIVE_DAYS)
            {
                File.Delete(vFile);
            }
        }
    }
}
