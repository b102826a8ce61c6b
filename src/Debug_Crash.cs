/*
 * Writes each distinct error report to its own text file under the persistent data path and queues
 * the file name for upload by HTTP PUT to the crash URL plus that name. The queue is saved in
 * PlayerPrefs under "ErrorFile" as names joined by '|', and Init reloads it. LateUpdate starts one
 * upload coroutine at a time for the front of the queue while IsUpLoad is false. The WebClient
 * completion handler removes the front entry, clears IsUpLoad and sets IsRefreshCrash, so the next
 * LateUpdate saves the queue again. Awake creates the client, then Init sets the URL and restores
 * the queue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using UnityEngine;

public class Debug_Crash : MonoBehaviour
{
    private static Debug_Crash mInterface = null;
    private string Crash_URL = "http://res.crash.example/ARaceGame/Crash";

    private WebClient mUploadClient = null;

    /// <summary>
    /// Upload queue of file names; index 0 is the file being uploaded, or the next one to go.
    /// </summary>
    private List<string> mCacheUploadList = new List<string>();
    private string _tmpAppend = "/CrashFile";
    private string CrashInfo;
    /// <summary>
    /// True from coroutine start until the completion handler or an upload exception clears it;
    /// while true LateUpdate starts nothing.
    /// </summary>
    private bool IsUpLoad = false;
    private bool IsRefreshCrash = false;
    /// <summary>
    /// Every report text already handled this session; identical text is never written twice.
    /// </summary>
    private List<string> LastError = new List<string>();

    public static Debug_Crash Singleton()
    {
        return mInterface;
    }

    private void Awake()
    {
        mInterface = this;
        try
        {
            mUploadClient = new WebClient();
            // These credentials are sent with every upload made by this client.
            mUploadClient.Credentials = new NetworkCredential("USERNAME_PLACEHOLDER", "PASSWORD_PLACEHOLDER");
            mUploadClient.UploadFileCompleted += new UploadFileCompletedEventHandler(UploadAssetListImplFinish);
            mUploadClient.UploadProgressChanged += new UploadProgressChangedEventHandler(UploadProgressChangedEventHandler);
        }
        catch (Exception)
        {
            // With no client, WaitUpload stops at its null check without clearing IsUpLoad, so
            // LateUpdate starts no further uploads.
            mUploadClient = null;
        }
    }

    public void Init()
    {
        Crash_URL = DataConfigAppMaster.Singleton().m_Info.Crash_URL;
        // LoadLocalSave also deletes the saved key, so nothing is stored again until the next save
        // of the queue.
        mCacheUploadList = LoadLocalSave();
    }

    private UInt32 GetUserID()
    {
        return DataUserManager.Singleton().GetUserInfo().ID;
    }

    private string GetSavePath()
    {
        return Application.persistentDataPath + _tmpAppend;
    }

    private string GetTime()
    {
        // The name has one-second resolution. Two errors in the same second get the same base name,
        // and CreateFile then adds a counter so each report keeps its own file.
        return DateTime.Now.Month + "-" + DateTime.Now.Day + "-" + DateTime.Now.Hour + "_" + DateTime.Now.Minute + "_" + DateTime.Now.Second;
    }

    private string GetFileName()
    {
        // Month, day, hour, minute and second without zero padding, then the user id, for example
        // month 3 and user 12345 give "3-…_12345.txt".
        return GetTime() + "_" + GetUserID() + ".txt";
    }

    private string GetUrl(string FileName)
    {
        return Crash_URL + "/" + FileName;
    }

    public void AppendErrorInfo(string Info)
    {
        if (LastError.Contains(Info))
            return;
        LastError.Add(Info);
        string LocalFile = "";
        if (CreateFile(Info, out LocalFile))
        {
            UploadInfo(LocalFile);
        }
    }

    public void UploadInfo(string FileName)
    {
        bool wasUploading = IsUpLoad;
        IsUpLoad = true;
        // The newest file goes to the front, or just behind the file being uploaded, so it is
        // uploaded next. The queue is saved at once so a crash does not lose it.
        mCacheUploadList.Insert(wasUploading && mCacheUploadList.Count > 0 ? 1 : 0, FileName);
        InitLocalSave(mCacheUploadList);
        IsUpLoad = wasUploading;
    }

    private bool CreateFile(string content, out string vOutFileName)
    {
        vOutFileName = GetFileName();
        string szFilePath = GetSavePath() + "/" + vOutFileName;
        string baseName = Path.GetFileNameWithoutExtension(vOutFileName);
        // If the base name and the "_1" name both exist, the loop stops at n = 2 and uses the base
        // name plus "_2.txt".
        for (int n = 1; File.Exists(szFilePath); n++)
        {
            vOutFileName = baseName + "_" + n + ".txt";
            szFilePath = GetSavePath() + "/" + vOutFileName;
        }
        LogManager.Log("Save file:" + szFilePath);
        try
        {
            string dir = Path.GetDirectoryName(szFilePath);
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }

            if (!File.Exists(szFilePath))
            {
                FileStream output = File.Open(szFilePath, FileMode.OpenOrCreate);
                // Text is encoded with the platform default encoding.
                byte[] arrrResultBytes = Encoding.Default.GetBytes(content);
                output.Write(arrrResultBytes, 0, arrrResultBytes.Length);
                output.Close();
                output.Dispose();
            }
            return true;
        }
        catch (Exception ex)
        {
            // Returning false keeps the file out of the queue, and since the text is already in
            // LastError it is not retried.
            LogManager.LogWarning("Create File Error:"+ex);
            return false;
        }
    }

    private void InitLocalSave(List<string> FileList)
    {
        //Save LocalCache
        try
        {
            string saveInfo = string.Empty;
            for (int i = 0; i < FileList.Count; i++)
            {
                // For example ["a.txt", "b.txt"] becomes "a.txt|b.txt"; an empty list saves an
                // empty string.
                saveInfo += FileList[i] + (i < FileList.Count - 1 ? "|" : string.Empty);
            }
            PlayerPrefs.SetString("ErrorFile", saveInfo);
        }
        catch (Exception ex)
        {
            LogManager.LogWarning("Load Local File Info Error:" + ex);
        }
    }

    private List<string>  LoadLocalSave()
    {
        List<string> FileList = new List<string>();
        // An empty saved string splits into one empty element, which the check below drops, giving
        // an empty queue.
        string[] LastFile = PlayerPrefs.GetString("ErrorFile", string.Empty).Split('|');
        if (LastFile != null && LastFile.Length > 0)
        {
            for (int i = 0; i < LastFile.Length; i++)
            {
                if (LastFile[i] != string.Empty)
                {
                    FileList.Add(LastFile[i]);
                }
            }
            PlayerPrefs.DeleteKey("ErrorFile");
        }
        return FileList;
    }

    private void LateUpdate()
    {
        if (IsRefreshCrash)
        {
            IsRefreshCrash = false;
            InitLocalSave(mCacheUploadList);
        }
        if (IsUpLoad || mCacheUploadList.Count <= 0)
            return;
        // The local path and the remote URL are both built from the same front entry.
        StartCoroutine(WaitUpload(GetSavePath() + "/" + mCacheUploadList[0], GetUrl(mCacheUploadList[0])));
    }

    private IEnumerator WaitUpload(string FileName, string vURL)
    {
        // Set before the null check and the delays so the following frames' LateUpdate calls do
        // not start a second coroutine.
        IsUpLoad = true;

        if (mUploadClient == null)
        {
            yield break;
        }

        yield return new WaitForSeconds(0.05f);

        try
        {
            LogManager.Log("upload Async Remote:" + vURL + " Local:" + FileName);
            // The call returns at once; the result arrives later through
            // UploadAssetListImplFinish.
            mUploadClient.UploadFileAsync(new Uri(vURL), "PUT", FileName);
        }
        catch (Exception rr)
        {
            Exception Fileerr = rr;
            // On a synchronous failure the front entry is dropped without setting IsRefreshCrash,
            // so the saved queue is left as it was.
            mCacheUploadList.RemoveAt(0);
            IsUpLoad = false;
            LogManager.LogWarning("Upload Error:" + Fileerr);
        }
        yield return new WaitForSeconds(0.05f);
    }

    private void UploadAssetListImplFinish(object sender, UploadFileCompletedEventArgs arg)
    {
        // The front entry is removed whether or not the upload succeeded; arg.Error is only
        // logged.
        mCacheUploadList.RemoveAt(0);
        IsUpLoad = false;
        IsRefreshCrash = true;
        LogManager.LogWarning("Upload Result:" + arg.Error);
    }

    private void UploadProgressChangedEventHandler(object sender, UploadProgressChangedEventArgs e)
    {
        LogManager.Log("Upload progress:" + e.ProgressPercentage);
    }
}
