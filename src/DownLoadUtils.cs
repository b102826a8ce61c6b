/*
 * Wraps one asynchronous WebClient file download at a time. StartAsyncDownload creates the folder,
 * replaces any earlier client and starts the transfer. The client's completion and progress
 * handlers only store results in fields, and Update passes them to m_DownloadSucceedCB and
 * m_DownloadProgressCB inside the frame loop. The file also holds DownLoadSceneUtils, which builds
 * scene asset paths and checks for them locally or on the server, and YWWebClient, a WebClient
 * with short timeouts.
 */
using System;
using System.IO;
using System.Net;
using UnityEngine;

public class DownLoadUtils : Controller
{
    #region 变量定义
    private static DownLoadUtils m_Instance = null;
    /// <summary>
    /// The only client whose events count; both handlers compare sender with it.
    /// </summary>
    private WebClient m_AsyncWebClient;

    public DownloadSucceedCB m_DownloadSucceedCB = null;
    public DownloadProgressCB m_DownloadProgressCB = null;
        
    /// <summary>
    /// Written by the WebClient handlers and read by Update; each Tag flag says a new value is
    /// waiting.
    /// </summary>
    private bool m_DownLoadCompletedSucceed = true;
    private bool m_DownLoadCompletedTag = false;
    private bool m_DownloadProgressChangedTag = false;
    private int m_DownloadProgressChangedProgress = 0;
    private float timeStamp;
    #endregion

    public static DownLoadUtils Singleton()
    {
        return m_Instance;
    }
    void Awake()
    {
        m_Instance = this;
    }

    /// <summary>
    /// 异步非阻塞下载文件操作，回调返回成功还是失败
    /// </summary>
    public void StartAsyncDownload(string url,string storePath)
    {
        LogManager.Log("=========================StartAsyncDownload=======================");
       
        string dir = Path.GetDirectoryName(storePath);
        if (!Directory.Exists(dir))
        {
            LogManager.Log(dir + " is not existed , creating");

            Directory.CreateDirectory(dir + "/");
        }
        
		
		
        {
            timeStamp = Time.realtimeSinceStartup;
            LogManager.Log("download url:" + url + " storePath:" + storePath);
            // The earlier client is cancelled and then the field is replaced, so its late
            // completion fails the sender check and is not reported.
            if (m_AsyncWebClient != null)
            {
                m_AsyncWebClient.CancelAsync();
            }
            m_AsyncWebClient = new WebClient();
            // Reset so a result left from an earlier download is not delivered as this one's.
            m_DownLoadCompletedTag = false;
            m_DownloadProgressChangedTag = false;
            m_AsyncWebClient.DownloadFileCompleted += new System.ComponentModel.AsyncCompletedEventHandler(AsyncDownloadFileCompleted);

            m_AsyncWebClient.DownloadProgressChanged += new System.Net.DownloadProgressChangedEventHandler(AsyncDownloadProgressChanged);

            m_AsyncWebClient.DownloadFileAsync(new System.Uri(url), storePath);
        }

    }
	public void StopWebClient() 
	{
		m_AsyncWebClient.CancelAsync();
	}
	
    void AsyncDownloadFileCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs arg)
    {
        if (sender != m_AsyncWebClient)
        {
            return;
        }
        if (arg.Error != null)
        {
            Debug.LogError("DownLoad Error:" + arg.Error.Message);
            m_DownLoadCompletedSucceed = false;
        }
        else
        {
            m_DownLoadCompletedSucceed = true;
        }
        m_DownLoadCompletedTag = true;
		
    }
    //注意使用成员变量来传递

    void AsyncDownloadProgressChanged(object sender, DownloadProgressChangedEventArgs arg)
    {
        if (sender != m_AsyncWebClient)
        {
            return;
        }
        // Only the latest percentage is kept, so if several arrive between frames, Update reports
        // just the last.
        m_DownloadProgressChangedProgress = arg.ProgressPercentage;
        m_DownloadProgressChangedTag = true;
    }
    #region MonoBehaviour方法

    void Start()
    {

    }

    void Update()
    {
        // Completion is handled before progress in the same frame, so a last progress value can be
        // delivered after the success callback.
        if (m_DownLoadCompletedTag)
        {
            if (m_DownloadSucceedCB != null)
            {
                m_DownloadSucceedCB(m_DownLoadCompletedSucceed);
            }
            LogManager.Log("download consume time:"+(Time.realtimeSinceStartup - timeStamp));
            // Removing both handlers stops any further event from this client reaching the fields.
            m_AsyncWebClient.DownloadFileCompleted -= new System.ComponentModel.AsyncCompletedEventHandler(AsyncDownloadFileCompleted); 
            m_AsyncWebClient.DownloadProgressChanged -= new System.Net.DownloadProgressChangedEventHandler(AsyncDownloadProgressChanged);
            
            m_AsyncWebClient.CancelAsync();
            m_DownLoadCompletedTag = false;
        }
        if (m_DownloadProgressChangedTag)
        {
            if(m_DownloadProgressCB != null){
                m_DownloadProgressCB(m_DownloadProgressChangedProgress);
            }
            m_DownloadProgressChangedTag = false;
        }
    }

    #endregion
}

public class DownLoadSceneMgr : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }
}

public class DownLoadSceneUtils
{
    public static string AssetsPathNoExtentBySceneName(string vName)
    {
        // Gives "Resources/" followed by whatever ResourcesManager returns for "SceneStuff/" plus
        // the name; callers append .asset or .txt.
        string assetsDir = "Resources/" + ResourcesManager.GetSceneResourcesPath("SceneStuff/" + vName);
        return assetsDir;
    }

    public static string AssetsPathBySceneName(string vName)
    {
        return AssetsPathNoExtentBySceneName(vName) + ".asset";
    }

    /// <summary>
    /// Looks only for the .asset file in the download folder; its content is not checked.
    /// </summary>
    public static bool IsSceneStuffExistsInDoc(string vName)
    {
        string assetsNameNoExtent = AssetsPathNoExtentBySceneName(vName);

        string assetPath = assetsNameNoExtent + ".asset";
        string downloadPath = FileUtils.GetDownloadedFilePath(assetPath);
        bool isExist = File.Exists(downloadPath);
        LogManager.Log("downloadPath:" + downloadPath + " Exist:" + isExist);
        return isExist;
    }

    /// <summary>
    /// Treats the scene as present on the server when its MD5 text file, the asset path with .txt,
    /// downloads; any exception gives false.
    /// </summary>
    public static bool IsSceneStuffInWeb(string vName)
    {
        string sceneStuffAssetsPath = AssetsPathBySceneName(vName);

        
        WebClient one = new WebClient();

        string nameNoExtent = Path.GetDirectoryName(sceneStuffAssetsPath) + "/" + Path.GetFileNameWithoutExtension(sceneStuffAssetsPath);
        string assetPath_LocalMd5_AssetPathNoExtent = nameNoExtent + ".txt";
        string path = FileUtils.GetHttpPath(assetPath_LocalMd5_AssetPathNoExtent);
        byte[] downloadingBytes = null;
        try
        {
            
            downloadingBytes = one.DownloadData(path);
            

        }
        catch (System.Exception)
        {
            LogManager.Log("Not Exists In Web");
        }
        LogManager.Log("downloadingBytes:" + downloadingBytes );
        return downloadingBytes != null;
    }

    //进入场景之前判断对应md5是否相等
    public static bool IsMD5Match(string vName)
    {
        string assetPath = DownLoadSceneUtils.AssetsPathBySceneName(vName);
        return DownLoadSingleFileMgr.LocalMD5MatchRemote(assetPath);
    }
}

/// <summary>
/// 设置连接超时。
/// </summary>
public class YWWebClient : WebClient
{
    /// <summary>
    /// 重写GetWebRequest,添加WebRequest对象超时时间
    /// </summary>
    /// <param name="address"></param>
    /// <returns></returns>
    protected override WebRequest GetWebRequest(Uri address)
    {
        HttpWebRequest request = (HttpWebRequest)base.GetWebRequest(address);
        // Both limits are 2000 ms: Timeout covers getting a response, and ReadWriteTimeout covers
        // each read or write of the stream.
        request.Timeout = 2000;
        request.ReadWriteTimeout = 2000;
        return request;
    }
}
