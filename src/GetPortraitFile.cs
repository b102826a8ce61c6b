using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Reads the portraits LoadingPortraitToLocation downloaded (persistentDataPath/Portrait/&lt;user
/// id&gt;.png), one texture per user, kept until that user's portrait is downloaded again.
/// </summary>
public class GetPortraitFile
{
    private static GetPortraitFile m_Interface;

    private Dictionary<uint, Texture2D> m_Textures = new Dictionary<uint, Texture2D>();

    public static GetPortraitFile Singleton()
    {
        if (m_Interface == null)
        {
            m_Interface = new GetPortraitFile();
        }
        return m_Interface;
    }

    /// <summary>
    /// The downloaded portrait of that user, or null when none was downloaded.
    /// </summary>
    public Texture2D GetWithId(uint vUserId)
    {
        Texture2D vTexture;
        if (m_Textures.TryGetValue(vUserId, out vTexture))
        {
            return vTexture;
        }
        string vPath = LoadingPortraitToLocation.GetPortraitPath(vUserId);
        if (!File.Exists(vPath))
        {
            return null;
        }
        vTexture = new Texture2D(2, 2);
        vTexture.LoadImage(File.ReadAllBytes(vPath));
        m_Textures[vUserId] = vTexture;
        return vTexture;
    }

    public void Remove(uint vUserId)
    {
        m_Textures.Remove(vUserId);
    }
}
