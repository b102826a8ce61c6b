/*
 * Downloads head-icon image bytes, picks a file extension from their first two bytes, and stores
 * them as one file per numeric ID in a HeadIcon folder under Unity's persistent data path.
 * LoadAssetFormWWW runs as a coroutine and hands the bytes, or null, to a callback. A save path is
 * built from GetSaveFilePath with the extension that GetFileFormatWithBytes returns, and
 * SavaDataToFile writes to it. InitSavaDirectory must run before the first save, because opening a
 * file in a missing folder throws. GIF data can be decoded into a texture of its first frame.
 */
using UnityEngine;
using System.Collections;
using System.IO;

using System.Collections.Generic;

public class GIFConvert
{
    private static Dictionary<string, int> ct;

    /// <summary>
    /// 获取保存目录
    /// </summary>
    public static string GetSaveDirectoryPath()
    {
        // There is no trailing separator; GetSaveFilePath adds the slash before the file name.
        return Application.persistentDataPath + "/HeadIcon";
    }

    /// <summary>
    /// 获取图片存储文件路径
    /// </summary>
    public static string GetSaveFilePath(uint ID,string FileFormat)
    {
        // FileFormat must carry its own dot, as GetFileFormatWithBytes returns it: ID 42 with
        // ".png" gives <persistentDataPath>/HeadIcon/42.png.
        return GetSaveDirectoryPath() + "/" +ID+ FileFormat;
    }

    /// <summary>
    /// 初始化存储目录
    /// </summary>
    public static void InitSavaDirectory()
    {
        if (!GetIsDirectoryExists(GetSaveDirectoryPath()))
        {
            CreateDirectory( GetSaveDirectoryPath());
        }
    }

  


    /// <summary>
    /// 下载资源数据
    /// </summary>
    public static IEnumerator LoadAssetFormWWW(string URL, RegistFunction Callback)
    {
        WWW tmpWWW = new WWW(URL);

        // Yielding the WWW object suspends the coroutine until the download finishes or fails, so
        // the checks below see the final state; the method only runs when started with
        // StartCoroutine.
        yield return tmpWWW;

        if (tmpWWW.error != null)
        {
            LogManager.Log("DownLoad Asset Error:" + tmpWWW.error);

            // The callback gets null both for a transport error and, below, for an empty body, so
            // a null argument means no usable image.
            if (Callback != null) Callback(null);

            yield break;
        }

        if (tmpWWW.bytes == null || tmpWWW.bytes.Length == 0)
        {
            LogManager.Log("DownLoad Asset Error:" + tmpWWW.error);

            if (Callback != null) Callback(null);

            yield break;
        }

        if (Callback != null) Callback(tmpWWW.bytes);
    }

    /// <summary>
    /// 获取图片格式后缀
    /// </summary>
    public static string GetFileFormatWithBytes(byte[] Data)
    {
        // Fewer than two bytes gives an empty extension, so a file saved with it is named by the
        // bare ID.
        if (Data.Length < 2)
        {
            return string.Empty;
        }

        // Each byte is written as decimal text and the two are joined, e.g. bytes 255 and 216 give
        // "255216"; any pair not listed falls back to .png with no further check.
        switch (Data[0] + "" + Data[1])
        {
            case "255216":
                return ".jpg";
            case "7173":
                return ".gif";
            default:
                return ".png";
        }
    }

    /// <summary>
    /// 保存图片数据到指定文件夹
    /// </summary>
    public static void SavaDataToFile(string path, byte[] Data)
    {
        // Create truncates an existing file, so no bytes from a longer earlier file remain past the
        // new data's end.
        FileStream fs =  System.IO.File.Open(path, FileMode.Create);

        fs.Write(Data, 0, Data.Length);

        fs.Close();
    }

    /// <summary>
    /// 解码Gif
    /// </summary>
    public static Texture2D LoadGIFAsset(byte[] Info)
    {
        int width;
        int height;
        int length;

        List<UniGif.GifTexture> gifTexList = new List<UniGif.GifTexture>();

        // Only the first frame is kept below, so an animated GIF becomes a still texture; the
        // width, height and length outputs are discarded, and null is returned when the list is
        // empty.
        gifTexList = UniGif.GetTextureList(Info, 1, out width, out height, out length, FilterMode.Bilinear, TextureWrapMode.Clamp, false);

        if (gifTexList.Count > 0)
        {
            return gifTexList[0].texture2d;
        }

        return null;
    }

    /// <summary>
    /// 获取一个文件夹里面的图片数量
    /// </summary>
    public static int GetFileCountWithDirectory(string path)
    {
        if (GetIsDirectoryExists(path))
        {
            DirectoryInfo theFolder = new DirectoryInfo(path);

            // Counts every file at the top level of the folder, whatever its type; subfolders are
            // not searched.
            return theFolder.GetFiles().Length;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// 判断文件目录是否存在
    /// </summary>
    public static bool GetIsDirectoryExists(string path)
    {
        return Directory.Exists(path);
    }

    /// <summary>
    /// 创建目录
    /// </summary>
    public static void CreateDirectory(string path)
    {
        Directory.CreateDirectory(path);
    }

    /// <summary>
    /// 判断文件是否存在
    /// </summary>
    public static bool GetIsFileExists(string path)
    {
        return System.IO.File.Exists(path);
    }

    /// <summary>
    /// 删除目标文件
    /// </summary>
    public static void DeleteFile(string path)
    {
        if (GetIsFileExists(path))
        {
            System.IO.File.Delete(path);
        }
    }

    /// <summary>
    /// 设置一个文件的最后使用时间
    /// </summary>
    public static void SetFileLastAccessTime(string path, long TimeSec)
    {
        // TimeSec is taken as a Windows file time (100-nanosecond intervals since 1601), not
        // seconds; GetFileLastAccessTime returns the same unit, so the two round-trip.
        System.IO.File.SetLastAccessTime(path, System.DateTime.FromFileTime(TimeSec));
    }

    /// <summary>
    /// 获取文件最近的使用时间
    /// </summary>
    public static long GetFileLastAccessTime(string path)
    {
        return System.IO.File.GetLastAccessTime(path).ToFileTime();
    }

    /// <summary>
    /// 获收目录下所有文件，以及最近使用排序
    /// </summary>
    public static List<string> GetDirectoryFileListWithAccessTime(string directoryPath)
    {
        List<FileInfo> FileNameCache = new List<FileInfo>();

        if (GetIsDirectoryExists(directoryPath))
        {
            DirectoryInfo theFolder = new DirectoryInfo(directoryPath);
            FileInfo[] dirInfo = theFolder.GetFiles();

            foreach (FileInfo NextFile in dirInfo)
            {
            }
        }

        List<string> Result = new List<string>();

        for (int i = 0; i < FileNameCache.Count; i++)
        {
            Result.Add(FileNameCache[i].FullName);
        }

        return Result;
    }

    private static void InsertFileNameToList(FileInfo TargetInfo, ref List<FileInfo> TargetList)
    {
        for (int i = 0; i < TargetList.Count; i++)
        {
            if (System.DateTime.Compare(TargetInfo.LastAccessTime, TargetList[i].LastAccessTime) > 0)
            {
                return;
            }
        }
    }
}
