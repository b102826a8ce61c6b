/*
 * Runs single-file downloads on request through events. A start event carries a relative path,
 * which becomes a server URL and a local download path for the shared DownLoadUtils, after its
 * callbacks are pointed here. Those callbacks turn success and progress into finish and progress
 * events, and a cancel event stops that client. LocalMD5MatchRemote compares a downloaded .asset
 * with an MD5 text file on the server.
 */
using System.IO;
using System.Net;
using UnityEngine;

/// <summary>
/// 针对于大文件小于等于1个的下载管理器
/// </summary>
public class DownLoadSingleFileMgr : Controller
{
    #region 变量定义部分
    /// <summary>
    /// Set in Awake; Singleton returns null before that.
    /// </summary>
    private static DownLoadSingleFileMgr m_Instance = null;
    #endregion

    public static DownLoadSingleFileMgr Singleton()
    {
        return m_Instance;
    }
    void Awake()
    {
        m_Instance = this;
    }

    void OnEnable()
    {
        RegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_DOWNDLOAD_ONE_FILE_START, new RegistFunction(OnHandleStartDownLoad));
        RegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_DOWNDLOAD_ONE_FILE_Cancel, new RegistFunction(OnHandleCancelDownLoad));
    }

    void OnDisable()
    {
        UnRegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_DOWNDLOAD_ONE_FILE_START, new RegistFunction(OnHandleStartDownLoad));
        UnRegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_DOWNDLOAD_ONE_FILE_Cancel, new RegistFunction(OnHandleCancelDownLoad));
    }

    object OnHandleStartDownLoad(object arg)
    {
        LogManager.Log("=========================OnHandleStartDownLoad=======================");
        // A non-string event argument becomes null here.
        string pathName = arg as string;
        string url = FileUtils.GetHttpPath(pathName);
		
        // The callbacks on the shared DownLoadUtils are replaced on every start, so results of the
        // current download reach this manager; StartAsyncDownload cancels any earlier transfer on
        // that client.
        DownLoadUtils.Singleton().m_DownloadSucceedCB = new DownloadSucceedCB(AsyncDownloadSucceedCB);
        DownLoadUtils.Singleton().m_DownloadProgressCB = new DownloadProgressCB(AsyncDownloadProgressCB);
        DownLoadUtils.Singleton().StartAsyncDownload(url, FileUtils.GetDownloadedFilePath(pathName));
        return null;
    }

    object OnHandleCancelDownLoad(object arg)
    {
        DownLoadUtils.Singleton().StopWebClient();
        return null;
    }


	
    /// <summary>
    /// Reads the expected MD5 from a text file beside the asset on the server, so "Scene/a.asset"
    /// gives "Scene/a.txt", and compares it with the hash of the local "Scene/a.asset". The local
    /// name always ends in .asset, and the server text is compared as is, so surrounding whitespace
    /// makes it differ. A failed request throws from DownloadData, and a missing local file returns
    /// false.
    /// </summary>
    public static bool LocalMD5MatchRemote(string vAssetPathWithExtend)
    {
        WebClient one = new WebClient();

        string nameNoExtent = Path.GetDirectoryName(vAssetPathWithExtend) + "/" + Path.GetFileNameWithoutExtension(vAssetPathWithExtend);
        string assetPath_LocalMd5_AssetPathNoExtent = nameNoExtent + ".txt";
        string remoteURL = FileUtils.GetHttpPath(assetPath_LocalMd5_AssetPathNoExtent);
        LogManager.Log("md5 remote url:" + remoteURL);
        byte[] bufferServer = one.DownloadData(remoteURL);
        string remoteMD5 = DataUtils.BinToUtf8(bufferServer);
        
        
        string localPath = FileUtils.GetDownloadedFilePath(nameNoExtent + ".asset");

        if (!File.Exists(localPath))
        {
            return false;
        }
        string localMD5 = FileUtils.MD5ByPathName(localPath);
        LogManager.Log("localMD5:" + localMD5 + " remoteMD5:" + remoteMD5);
        bool match = remoteMD5 == localMD5;
        return match;
    }

    #region MonoBehaviour方法

    void Start()
    {

    }

    void Update()
    {
       
    }

    #endregion

    /// <summary>
    /// 异步回调下载处理
    /// </summary>
    void AsyncDownloadSucceedCB(bool Succeed)
    {
        // Succeed travels as a boxed bool event argument, and progress below as an int percentage.
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_DOWNDLOAD_ONE_FILE_FINISH, Succeed);
    }

    void AsyncDownloadProgressCB(int progress)
    {
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_DOWNDLOAD_ONE_FILE_PROGRESS, progress);
    }
}
