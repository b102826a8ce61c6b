using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// Paths of the resource server and of the downloaded copy of its files, plus the file helpers
/// the downloader uses. A relative path names the same file on both sides: GetHttpPath("a/b.xml")
/// is the server's copy, GetDownloadedFilePath("a/b.xml") the local one under persistentDataPath.
/// </summary>
public class FileUtils
{
    /// <summary>
    /// Root URL handed over by a portal login; when empty the GlobalValueManager setting is used.
    /// </summary>
    public static string ResServerPath = string.Empty;

    /// <summary>
    /// Root URL of the resource server, always ending with '/'. Default http://127.0.0.1:8000/.
    /// </summary>
    public static string GetHttpRootPath()
    {
        string vRoot = ResServerPath;
        if (string.IsNullOrEmpty(vRoot))
        {
            vRoot = GlobalValueManager.GetValue<string>(GlobalValueManager.KEY_RES_SERVER_URL, GlobalValueManager.DEFAULT_RES_SERVER_URL);
        }
        if (!vRoot.EndsWith("/"))
        {
            vRoot += "/";
        }
        return vRoot;
    }

    public static string GetHttpPath(string vPathName)
    {
        return GetHttpRootPath() + vPathName.TrimStart('/');
    }

    public static string GetDownloadedFilePath(string vPathName)
    {
        return Application.persistentDataPath + "/" + vPathName.TrimStart('/');
    }

    /// <summary>
    /// Lower-case hex MD5 of the file's bytes, as written in assetversion.xml; empty when the file
    /// does not exist.
    /// </summary>
    public static string MD5ByPathName(string vPathName)
    {
        if (!File.Exists(vPathName))
        {
            return string.Empty;
        }
        using (MD5 vMD5 = MD5.Create())
        {
            byte[] vHash = vMD5.ComputeHash(File.ReadAllBytes(vPathName));
            StringBuilder vBuilder = new StringBuilder();
            for (int i = 0; i < vHash.Length; i++)
            {
                vBuilder.Append(vHash[i].ToString("x2"));
            }
            return vBuilder.ToString();
        }
    }

    /// <summary>
    /// Writes a text asset (its bytes) or a texture (as PNG) to persistentDataPath + vPathName,
    /// creating the folders.
    /// </summary>
    public static void CopyFileTo(Object vAsset, string vPathName)
    {
        byte[] vBytes = null;
        if (vAsset is TextAsset)
        {
            vBytes = (vAsset as TextAsset).bytes;
        }
        else if (vAsset is Texture2D)
        {
            vBytes = (vAsset as Texture2D).EncodeToPNG();
        }
        if (vBytes == null)
        {
            return;
        }
        string vFile = GetDownloadedFilePath(vPathName);
        Directory.CreateDirectory(Path.GetDirectoryName(vFile));
        File.WriteAllBytes(vFile, vBytes);
    }
}
