using System.IO;
using System.Text;

/// <summary>
/// Byte helpers of the downloader: downloaded bytes as text, and bytes stored to a file.
/// </summary>
public class DataUtils
{
    /// <summary>
    /// UTF-8 text of vData, without a leading byte-order mark; empty for null.
    /// </summary>
    public static string BinToUtf8(byte[] vData)
    {
        if (vData == null)
        {
            return string.Empty;
        }
        string vText = Encoding.UTF8.GetString(vData);
        return vText.TrimStart('\uFEFF');
    }

    /// <summary>
    /// Writes vData to vPathName, creating its folder and replacing an older file. A relative
    /// name is a file of the download folder (FileUtils.GetDownloadedFilePath), where
    /// DownLoadManager reads assetversion.xml back.
    /// </summary>
    public static void storeBufferToPathName(byte[] vData, string vPathName)
    {
        if (!Path.IsPathRooted(vPathName))
        {
            vPathName = FileUtils.GetDownloadedFilePath(vPathName);
        }
        string vDir = Path.GetDirectoryName(vPathName);
        if (!string.IsNullOrEmpty(vDir))
        {
            Directory.CreateDirectory(vDir);
        }
        File.WriteAllBytes(vPathName, vData);
    }
}
