/*
 * Keeps downloaded files in step with a server version list of file names and MD5 hashes. A start
 * request sets a flag, and the next Update reads the locally saved list and fetches the server's
 * list. A coroutine then walks every listed file, skipping current ones and fetching the rest one
 * at a time with an asynchronous WebClient. Completions only set fields that Update acts on, and a
 * 30-second timer cancels a stalled transfer. After the last file, every server file is checked on
 * disk, and failures are fetched again with forceUpdate, up to three passes, before the finish
 * event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using System.IO;
using System.Net;
using UnityEngine;
public class DownLoadManager : Controller
{
    /// <summary>
    /// Receives a file name and a whole percentage of the list handled so far, truncated: 3 of 8
    /// files gives 37.
    /// </summary>
    public delegate void DownloadedCB(string fileName, uint percent);
    /// <summary>
    /// Called with true once every file verifies, and with false when the server's version list
    /// comes back empty or when the final retry pass still fails.
    /// </summary>
    public delegate void AllDownloadedCB(bool assetVersionInServer);
	
    public enum CopyPostfix
    {
        xml = 0,
        asset = 1
    }
	
    /// <summary>
    /// Set by Awake, so Singleton returns null until this component has awoken, and a later
    /// instance replaces an earlier one.
    /// </summary>
    private static DownLoadManager  m_Instance = null;
	
    public DownloadedCB  delegatePerDownLoad;
    public AllDownloadedCB  delegateAllDownLoad;

	
	
    public WWW  Downloading = null;
	
    /// <summary>
    /// When true, DownloadAssetByIndex fetches every listed file even if its MD5 already matches;
    /// VerifyAllResources sets it before a retry pass and clears it after a full match.
    /// </summary>
    public bool forceUpdate = false;
	
    public string  assetversionPathName = "assetversion.xml";
    public string  m_NetWorkCondition = "NetWorkCondition.xml";
	
    /// <summary>
    /// With 3, the first and second failed verifications each start a retry pass and the third ends
    /// with an error, so a file is fetched in at most three passes.
    /// </summary>
    private uint  maxTryTime = 3;
    private uint  tryTime = 0;

    //一定要确保当前版本的VersionFile 已经下载下来了
    protected bool mIsVersionFileReady = false;
	
    /// <summary>
    /// Server file name to MD5, refilled from the downloaded version list on each run; its keys
    /// decide which files are fetched and later checked.
    /// </summary>
    protected Dictionary<string, string> mRemoteFileMd5;
    public Dictionary<string, string> RemoteFileMd5
    {
        get
        {
            return mRemoteFileMd5;
        }
    }
	
    /// <summary>
    /// File name to MD5 from the version list saved by an earlier run; it stays empty when none
    /// exists, in which case NeedUpdate falls back to hashing files on disk.
    /// </summary>
    protected Dictionary<string, string> mLocalFileMd5;
    public Dictionary<string, string> LocalFileMd5
    {
        get
        {
            return mLocalFileMd5;
        }
    }

    /// <summary>
    /// Defers a requested start to the next Update, so the event handler returns at once and the
    /// pipeline starts from the frame loop.
    /// </summary>
    bool m_IsStartDownLoad = false;
    public static DownLoadManager Singleton()
    {
        return m_Instance;
    }
    void Awake()
    {
        m_Instance = this;
        mRemoteFileMd5 = new Dictionary<string, string>();
        mLocalFileMd5 = new Dictionary<string, string>();
    }

    void OnEnable()
    {
        // While enabled, a download error schedules a restart five seconds later and a start event
        // begins the pipeline; OnDisable removes both registrations.
        RegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_DOWNDLOAD_ERROR,new RegistFunction(OnHandleDownLoadError));
        RegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_DOWNDLOAD_START, new RegistFunction(OnHandleDownLoadStart));
    }

    void OnDisable()
    {
        UnRegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_DOWNDLOAD_ERROR, new RegistFunction(OnHandleDownLoadError));
        UnRegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_DOWNDLOAD_START, new RegistFunction(OnHandleDownLoadStart));
    }


    void Start()
    {
    }

    public CopyPostfix m_CopyPostfix = CopyPostfix.xml;

    public bool diskFileMd5Check = true;
    /// <summary>
    /// Set by the completion handler and consumed by Update. m_AssetListCount is both the number of
    /// files handled and the index of the next one.
    /// </summary>
    bool m_PerAssetDownloaded = false;
    uint m_AssetListCount = 0;
    List<string> m_AssetDownloadList;
    void Update()
    {
        if (m_IsStartDownLoad)
        {
            m_IsStartDownLoad = false;
            // The local table is read before the version-list fetch stores the server copy. That
            // fetch is synchronous, so the wait coroutine normally finds the ready flag already
            // set.
            InitLocalFileVersion();
            DownloadVersionFile();
            AsynDownLoad();
        }
        //当每个文件下载下来之后的回调
        if (m_PerAssetDownloaded)
        {
            // Returns true only when VerifyAllResources began a retry pass, which already started
            // its own coroutine. Otherwise the next index is queued; after the last file that
            // index equals the list length, so the coroutine ends without fetching.
            bool sucess = DownloadedMainThread("null", m_AssetListCount);
            if (!sucess)
                StartCoroutine(DownloadAssetByIndex(m_AssetListCount));

            m_PerAssetDownloaded = false;
        }

        UpdateDownload();
        
    }
    public void StartDownLoad()
    {
        m_IsStartDownLoad = true;
    }
    object OnHandleDownLoadStart(object pSender)
    {
        LogManager.Log(FileUtils.GetHttpRootPath());

        StartDownLoad();
        return null; 
    }
    //下载出错
    object OnHandleDownLoadError(object pSender)
    {
        // A failed version-list fetch, a failed request set-up or a timeout all arrive here, and
        // the whole pipeline restarts after five seconds, including the local table read.
        StartCoroutine(WaitStartDownLoad(5.0f));
        return null;
    }

    IEnumerator WaitStartDownLoad(float WaitTime)
    {
        yield return new WaitForSeconds(WaitTime);
        StartDownLoad();
    }
	
    public void InitLocalFileVersion()
    {
        mLocalFileMd5.Clear();
        string filePath = FileUtils.GetDownloadedFilePath(assetversionPathName);
        if (File.Exists(filePath))
        {
            LogManager.Log("Exist Init File:" + filePath);
            FileStream fs = new FileStream(filePath, FileMode.Open);
            byte[] bufferInit = new byte[fs.Length];
            fs.Read(bufferInit, 0, (int)fs.Length);
            fs.Close();
            string strInit = DataUtils.BinToUtf8(bufferInit);
            ParseVersionFile(strInit, mLocalFileMd5);
        } else
        {
            Debug.Log("Init Game Config");
            // With no saved version list, the bundled Config and Texture resources are copied out
            // and the local table stays empty.
            CopyFromResources2Document();
        }
		
    }

	

    public void DownloadVersionFile()
    {
        // Cleared before the fetch so the wait coroutine cannot start the file list from a
        // previous run's table.
        mIsVersionFileReady = false;
        _DownloadVersionFileImpl();
    }


    public bool isConnected()
    {
        try
        {
            long timeTick = System.DateTime.Now.ToFileTime();
            // The query string carries the current file time so each probe URL differs and caches
            // do not answer; YWWebClient limits the request to two-second timeouts.
            string url = string.Format("{0}?time={1}", FileUtils.GetHttpRootPath() + m_NetWorkCondition, timeTick);
            YWWebClient webClient = new YWWebClient();
            webClient.DownloadData(url);//触发一个SystemException错误如果连接失败
            
            LogManager.Log("isConnected");
            return true;
        }
        catch (System.SystemException)
        {
            LogManager.Log("No isConnected");
            return false;
        }

    }


    void _DownloadVersionFileImpl()
    {
        try
        {
            mRemoteFileMd5.Clear();

            long timeTick = System.DateTime.Now.ToFileTime();
            // Appending the current file time makes each request URL unique, so a cached copy of
            // the version list is not returned.
            string url = string.Format("{0}?time={1}", FileUtils.GetHttpPath(assetversionPathName), timeTick);
            LogManager.Log("down load file:" + url);
            WebClient one = new WebClient();
            byte[] buffer = one.DownloadData(url);
            // An empty reply reports failure through delegateAllDownLoad but sends no error event
            // and leaves the ready flag false.
            if (buffer == null || buffer.Length <= 0)
            {
                Debug.LogError("download error:" + one.ToString());
                if (delegateAllDownLoad != null)
                    delegateAllDownLoad(false);
            }
            else
            {
                string xml = DataUtils.BinToUtf8(buffer);

                // Malformed XML throws an XmlException here, which is a SystemException caught
                // below, before the bytes are stored. A broken list therefore does not replace the
                // saved one, and the error event schedules a retry.
                XmlDocument check = new XmlDocument();
                check.LoadXml(xml);

                ParseVersionFile(xml, mRemoteFileMd5);

                DataUtils.storeBufferToPathName(buffer, assetversionPathName);

                mIsVersionFileReady = true;
            }
        }
        catch (System.SystemException e)
        {    
            LogManager.Log(e);
            SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_DOWNDLOAD_ERROR, null);
        }

    }

    /// <summary>
    /// Does the same fetch, parse and store as _DownloadVersionFileImpl but with no validation
    /// step, ready flag, delegate or error event; failures are only logged.
    /// </summary>
    void _DownloadVersionFileInGame()
    {
     
        string xml = "";
        try
        {
            mRemoteFileMd5.Clear();

            long timeTick = System.DateTime.Now.ToFileTime();
            string url = string.Format("{0}?time={1}", FileUtils.GetHttpPath(assetversionPathName), timeTick);
            LogManager.Log("InGame-down load file:" + url);
            WebClient one = new WebClient();
            byte[] buffer = one.DownloadData(url);
            if (buffer == null || buffer.Length <= 0)
            {
                Debug.LogError("InGame-download error:" + one.ToString());
            }
            else
            {
                xml = DataUtils.BinToUtf8(buffer);

                ParseVersionFile(xml, mRemoteFileMd5);

                DataUtils.storeBufferToPathName(buffer, assetversionPathName);

                
            }
        }
        catch (System.SystemException e)
        {
            LogManager.Log("InGame-:\n" + e);
        }
       

    }

    void ParseVersionFile(string xml,Dictionary<string,string> md5Set)
    {
        XmlDocument doc = new XmlDocument();
        // With no resolver, DTDs or external entities named in the document are not fetched while
        // loading.
        doc.XmlResolver = null;
        try
        {
            // A parse failure is only logged. The empty document then has no Root node, so the
            // method returns with md5Set left as the caller cleared it.
            doc.LoadXml(xml);
        }catch(System.Exception e)
        {
            LogManager.Log(e.ToString());
        }
        XmlNode node = doc.SelectSingleNode("Root");
        if (node == null)
        {
            Debug.LogError("node == null");
            return;
        }
        foreach (XmlNode n in node.ChildNodes)
        {
            XmlElement ele = n as XmlElement;
            // Expects children of Root such as a FileVersion element with file and md5 attributes;
            // the element name is matched case-insensitively, other children are skipped, and a
            // missing attribute reads as an empty string.
            if (ele != null && ele.Name.ToLower() == "fileversion")
            {
                string file = ele.GetAttribute("file");
                string md5 = ele.GetAttribute("md5");
                if (!IsRelativeFileName(file))
                {
                    Debug.LogError("invalid file name in version file:" + file);
                    continue;
                }
                string str = string.Empty;
                // When a file name appears twice, the first md5 is kept.
                if (!md5Set.TryGetValue(file, out str))
                {
                    md5Set.Add(file, md5);
                }
            }
        }
    }

    /// <summary>
    /// Accepts only relative names with no '..' segment: "ui/main.asset" passes, while "/x" or
    /// "a/../b" fail. Both separators are split, so a backslash cannot hide a '..' segment.
    /// </summary>
    private static bool IsRelativeFileName(string name)
    {
        try
        {
            if (Path.IsPathRooted(name))
                return false;
        }
        catch (ArgumentException)
        {
            // Path.IsPathRooted can throw ArgumentException for invalid path characters; such
            // names are rejected.
            return false;
        }
        foreach (string part in name.Split('/', '\\'))
        {
            if (part == "..")
                return false;
        }
        return true;
    }

    /// <summary>
    /// Decides whether a listed file must be fetched. A file absent from the server list is never
    /// fetched. If the saved local MD5 equals the server's and the file exists, nothing more is
    /// done; otherwise the file on disk is hashed, so a present and correct file is still skipped
    /// without a saved table.
    /// </summary>
    private bool NeedUpdate(string bundleName)
    {
        string localMd5 = string.Empty;
        String remoteMd5 = string.Empty;
        if (!RemoteFileMd5.TryGetValue(bundleName, out remoteMd5))
        {
            Debug.LogError("资源服务器上没有这个文件");
            return false;
        }

        bool flag = true;
        if (LocalFileMd5.TryGetValue(bundleName, out localMd5) && localMd5 == remoteMd5 && File.Exists(FileUtils.GetDownloadedFilePath(bundleName)))
        {
            flag = false;
        }
        if (flag == true)
        {
            String localPath = FileUtils.GetDownloadedFilePath(bundleName);
            if (!File.Exists(localPath))
            {
                LogManager.Log("<color=red>DownLoad</color> " + bundleName);
            }
            else
            {
                if (FileUtils.MD5ByPathName(localPath) == remoteMd5)
                {
                    flag = false;
                }
                else
                {
                    LogManager.Log("<color=green>NeeUpdate</color>" + bundleName + " localMd5:" + localMd5 + " remoteMd5:" + remoteMd5 + " trueMd5:" + FileUtils.MD5ByPathName(localPath));
                }
					
            }
				
        }
		
        return flag;
    }

    public void DownloadAssetList(List<string> bundleNames)
    {
			
        m_AssetListCount = 0;
        m_AssetDownloadList = bundleNames;
        StartCoroutine(DownloadAssetByIndex(m_AssetListCount));
    }
    //两帧下载一个资源
    IEnumerator DownloadAssetByIndex(uint index)
    {
        // Even indices first wait 10 ms: with indices 0, 1 and 2, only 0 and 2 pause.
        if (index % 2 == 0)
            yield return new WaitForSeconds(1.0f/100.0f);
        // Reached with an index equal to the length after the last file, or with an empty list;
        // then nothing is fetched and no verification runs.
        if (index >= m_AssetDownloadList.Count)
        {
            yield break;
        }

					
        string bundleName = m_AssetDownloadList[(int)index];
        // NeedUpdate runs before forceUpdate is checked, so its logging happens even on a forced
        // pass.
        if (NeedUpdate(bundleName) || forceUpdate)
        {
            try
            {
        
                string url = string.Format("{0}",FileUtils.GetHttpPath(bundleName));
                string dirToSave = FileUtils.GetDownloadedFilePath(bundleName);
                // The trailing slash makes Path.GetDirectoryName(dir) return the folder itself,
                // which is created if missing.
                string dir = Path.GetDirectoryName(dirToSave) + "/";
                if (!Directory.Exists(Path.GetDirectoryName(dir)))
                {
                    LogManager.Log(Path.GetDirectoryName(dir) + " is not existed , creating");

                    Directory.CreateDirectory(dir);
                }
            
                LogManager.Log("http url:" + url + " dirToSave:" + dirToSave);
                // The old copy is removed before the transfer; File.Delete does nothing when the
                // file is absent.
                File.Delete(dirToSave);
                WebClient one = new WebClient();
                // Registers this client as the one the timeout watches and the completion handler
                // accepts.
                ResetDownLoadTimer(one);
                one.DownloadFileCompleted += new AsyncCompletedEventHandler(_DownloadAssetListImplFinish);
                one.DownloadFileAsync(new System.Uri(url), dirToSave);
            }
            catch (System.SystemException e)
            {
                // A synchronous failure here leaves m_AssetListCount unchanged, and the restart
                // triggered by the error event begins the list again from the start.
                LogManager.Log(e);
                SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_DOWNDLOAD_ERROR, null);
            }
        }
        else
        {
            // A skipped file counts as done at once: progress is reported, and then either
            // verification runs after the last file or the next index starts in a new coroutine.
            ++m_AssetListCount;
            if (delegatePerDownLoad != null)
            {
                delegatePerDownLoad(bundleName, (uint)(m_AssetListCount / (float)m_AssetDownloadList.Count * 100));
            }
						
            if (m_AssetListCount == (uint)m_AssetDownloadList.Count)
            {
                VerifyAllResources();
            }
            else
                StartCoroutine(DownloadAssetByIndex(m_AssetListCount));
        }
    
    
    
        
    }

    /// <summary>
    /// Seconds left before the current transfer is abandoned; -1 means no transfer is being timed.
    /// </summary>
    float DownloadTimer = -1;
    WebClient CurrentClient = null;
    void ResetDownLoadTimer(WebClient TargetClient)
    {
        CurrentClient = TargetClient;
        DownloadTimer = 30f;
    }

    void UpdateDownload()
    {
        // Paused while a finished download waits for Update, so a completion is not also treated
        // as a timeout. Time.deltaTime is scaled, so the 30 seconds follow the game's time scale.
        if (!m_PerAssetDownloaded && DownloadTimer > 0)
        {
            DownloadTimer -= Time.deltaTime;
            if (DownloadTimer <= 0)
            {
                DownloadTimer = -1;
                try
                {
                    if (CurrentClient != null)
                    {
                        WebClient timedOut = CurrentClient;
                        // Cleared before cancelling so the cancelled client's completion fails the
                        // sender check in _DownloadAssetListImplFinish and does not advance the
                        // list.
                        CurrentClient = null;
                        timedOut.CancelAsync();
                        timedOut.Dispose();
                    }
                }
                catch (System.Exception)
                {
                    Debug.LogError("Close Download Error!");
                }
                base.SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_DOWNDLOAD_ERROR, null);

            }
        }
    }

    void _DownloadAssetListImplFinish(object sender, AsyncCompletedEventArgs arg)
    {
        // Ignores completions from clients that timed out or were replaced.
        if (sender != CurrentClient)
            return;
        if (arg.Error != null)
        {
            Debug.LogError("-----error:" + arg.Error.Message);
        }
        // A failed transfer still advances the count, and the file is caught later by the MD5 pass
        // in VerifyAllResources. Only flags are set here; Update does the follow-up work.
        m_AssetListCount++;
        m_PerAssetDownloaded = true;
        CurrentClient = null;
        DownloadTimer = -1;

    }

    /// <summary>
    /// Returns true only when a retry pass was started. On final failure, the component is
    /// disabled, tryTime is reset and the finish event carries "error"; enabled again, it starts
    /// over from the server's version list.
    /// </summary>
    bool VerifyAllResources()
    {
             
        List<string> lostFileList = null;
        // lostFileList holds missing files and, when diskFileMd5Check is on, files whose hash
        // differs; the retry pass fetches only these.
        bool isAllDownLoadFileSuccessed = localFileMatchRemoteFile(diskFileMd5Check, out lostFileList);
        if (!isAllDownLoadFileSuccessed)
        {
            forceUpdate = true;
            Debug.LogError("tryTime:" + tryTime);
            // Pre-increment: tryTime goes 0→1 and 1→2 on the first two failures, each starting a
            // retry, and 2→3 on the third, which falls through to the final error.
            if (++tryTime < maxTryTime)
            {
                DownloadAssetList(lostFileList);
                return true;
            }

            if (delegateAllDownLoad != null)
                delegateAllDownLoad(false);

            enabled = false;
            m_IsStartDownLoad = true;

            tryTime = 0;
            SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_DOWNDLOAD_FINISH, "error");
        } else
        {
            forceUpdate = false;
            if (delegateAllDownLoad != null)
                delegateAllDownLoad(true);
            SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_DOWNDLOAD_FINISH, null);
        }

        return false;
    }

    bool DownloadedMainThread(string fileName,uint downloadCount)
    {
        if (delegatePerDownLoad != null)
        {
            // Whole percentage of files handled, truncated: 1 of 3 gives 33.
            delegatePerDownLoad(fileName, (uint)(downloadCount / (float)m_AssetDownloadList.Count * 100));
        }
        if (downloadCount == (uint)m_AssetDownloadList.Count)
        {
            return VerifyAllResources();
        }
        return false;
    }

    void AsynDownLoad()
    {
        tryTime = 0;
        // Started by name, which lets wait stop itself with StopCoroutine("wait").
        StartCoroutine("wait");
    }

    IEnumerator wait()
    {
        //no thread ,just wait
        while (!mIsVersionFileReady)
            yield return null;

        List<string> assetList = new List<string>();
        // Every file in the server list is queued, and NeedUpdate later skips the ones already
        // current.
        foreach (string file in mRemoteFileMd5.Keys)
        {
            assetList.Add(file);

        }
        DownloadAssetList(assetList);

        StopCoroutine("wait");
    }
	
    /// <summary>
    /// Checks every file in the server list, not only the ones just fetched. Missing files always
    /// fail; hash mismatches fail only when the flag is set. Returns true when the error list is
    /// empty.
    /// </summary>
    bool localFileMatchRemoteFile(bool diskFileMd5Check_, out List<string> outErrorList)
    {

        string filePath = null;
        outErrorList = new List<string>();
        foreach (string assetFile in mRemoteFileMd5.Keys)
        {
            filePath = FileUtils.GetDownloadedFilePath(assetFile);
            if (File.Exists(filePath))
            {
                if (FileUtils.MD5ByPathName(filePath) != mRemoteFileMd5[assetFile])
                {
                    if (diskFileMd5Check_)
                    {
                        Debug.LogError(assetFile + " local md5:" + FileUtils.MD5ByPathName(filePath)
                            + "but remote md5:" + mRemoteFileMd5[assetFile]);
                        outErrorList.Add(assetFile);
                    }
						
                }
            }
            else
            {
                Debug.LogError(assetFile + " doesn't exist");
                outErrorList.Add(assetFile);
            }
        }

        if (outErrorList.Count > 0)
        {
            return false;
        }

        return true;
    }
	
    public void CopyFromResources2Document()
    {
        string postfix;
        // Selects the extension for copied Config text, .xml or .asset; any other enum value falls
        // back to .xml.
        switch (m_CopyPostfix)
        {
            case CopyPostfix.xml:
                postfix = ".xml";
                break;
            case CopyPostfix.asset:
                postfix = ".asset";
                break;
            default:
                postfix = ".xml";
                break;
        }
        UnityEngine.Object[] config = Resources.LoadAll("Config");
        LogManager.Log("copy Count:" + config.Length);
        for (int i = 0; i < config.Length; i++)
        {
            UnityEngine.Object obj = config[i];
            if (obj is TextAsset)
            {
                TextAsset texAsset = obj as TextAsset;
                // The Language text asset is always written with .asset, whatever m_CopyPostfix
                // is.
                if (texAsset.name == "Language")
                {
                    FileUtils.CopyFileTo(texAsset, "/Resources/Config/" + texAsset.name + ".asset");
                }
                else
                {
                    LogManager.Log("copy Text:" + texAsset.name + postfix);
                    FileUtils.CopyFileTo(texAsset, "/Resources/Config/" + texAsset.name + postfix);
                }
            }
        }
        config = Resources.LoadAll("Texture");
        for (int i = 0; i < config.Length; i++)
        {
            UnityEngine.Object obj = config[i];
            if (obj is Texture2D)
            {
                Texture2D texAsset = obj as Texture2D;
                LogManager.Log("copy Texture:" + texAsset.name);
                FileUtils.CopyFileTo(texAsset, "/Resources/Texture/" + texAsset.name + ".png");
            }
        }

           
    }


}
