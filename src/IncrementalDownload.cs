using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using UnityEngine;

/// <summary>
/// How a package download ended, handed to OnDownloadResult.
/// </summary>
public enum EIncrementalResult
{
    e_Incremental_Success = 0,
    e_Incremental_DownloadError = 1,   // no connection, or the connection broke
    e_Incremental_ServerError = 2,     // the server answered with an error status
    e_Incremental_TimeOut = 3,         // no data for IncrementalDownload.TIME_OUT seconds
}

/// <summary>
/// Steps of the client update. IncrementalFile.InitDownloadStateFileState resumes at 0 (confirm),
/// 1 (downloading), 3 (downloaded, merge next), 4 (merged) or 5 (install), which fixes those values.
/// </summary>
public enum ECurrentIncrementalStep
{
    e_Step_ConFirm = 0,
    e_Step_DownLoad = 1,
    e_Step_DownloadFinish = 2,
    e_Step_Combine = 3,
    e_Step_CombineFinish = 4,
    e_Step_Install = 5,
    e_Step_InstallFinish = 6,
    e_Step_Combining = 7,
    e_Step_CombineError = 8,
    e_Step_DownLoadError = 9,
}

/// <summary>
/// Downloads one large file (the client patch or full package) over HTTP in the background and
/// resumes where it stopped: "DownloadProgress" (PlayerPrefs) holds the bytes already written and is
/// asked for with a Range header, "DownloadLength" the whole size. Received bytes are handed to
/// ProcessFragments on the main thread each frame and the end to OnDownloadResult.
/// </summary>
public class IncrementalDownload : Controller
{
    /// <summary>
    /// Seconds without data after which the download gives up.
    /// </summary>
    public const float TIME_OUT = 20f;

    public enum ERequestState
    {
        Connecting,
        Downloading,
        Done,
        Aborted,
        Failed,
    }

    /// <summary>
    /// One running download; filled from the worker thread, read on the main thread.
    /// </summary>
    public class DownloadRequest
    {
        public ERequestState State = ERequestState.Connecting;
        public long Length = 0;
        public EIncrementalResult Result = EIncrementalResult.e_Incremental_Success;
        public List<byte[]> Received = new List<byte[]>();
        public float LastDataTime;
        private CancellationTokenSource m_Cancel = new CancellationTokenSource();

        public CancellationToken Token
        {
            get { return m_Cancel.Token; }
        }

        /// <summary>
        /// Stops the transfer; what was written so far is kept for a later resume.
        /// </summary>
        public void Abort()
        {
            if (State == ERequestState.Connecting || State == ERequestState.Downloading)
            {
                State = ERequestState.Aborted;
            }
            m_Cancel.Cancel();
        }
    }

    private static HttpClient m_Client = new HttpClient(new HttpClientHandler()) { Timeout = System.Threading.Timeout.InfiniteTimeSpan };

    /// <summary>
    /// Current ECurrentIncrementalStep, as an int.
    /// </summary>
    public int Step = (int)ECurrentIncrementalStep.e_Step_ConFirm;

    protected string mURL = string.Empty;
    protected string mCurrentVersion = string.Empty;
    protected string mTargetVersion = string.Empty;
    protected string mFileMd5 = string.Empty;
    protected string mAPKMd5 = string.Empty;
    protected string mLocalOriginPath = string.Empty;

    /// <summary>
    /// Folder the download is saved in, ending with '/'.
    /// </summary>
    protected string mLocalPath = string.Empty;

    /// <summary>
    /// The running (or last) download; null until one was started.
    /// </summary>
    protected DownloadRequest request = null;

    /// <summary>
    /// Text of the download state for the update screen.
    /// </summary>
    protected string status = string.Empty;

    /// <summary>
    /// Share of the file on disk, 0 to 1.
    /// </summary>
    protected float progress = 0f;

    protected virtual void Awake()
    {
        mLocalPath = IncrementalTools.GetLocalSavePath() + "/";
    }

    protected virtual void Start()
    {
    }

    /// <summary>
    /// Starts downloading URL from the saved progress on; any download still running is stopped.
    /// </summary>
    protected void StreamLargeFile(string URL)
    {
        if (request != null)
        {
            request.Abort();
        }
        long vFrom = PlayerPrefs.HasKey("DownloadProgress") ? PlayerPrefs.GetInt("DownloadProgress") : 0;
        progress = 0f;
        status = "Connecting";
        request = new DownloadRequest();
        request.LastDataTime = Time.realtimeSinceStartup;
        Fetch(URL, vFrom, request);
        StartCoroutine(WatchDownload(request));
    }

    private static async void Fetch(string vURL, long vFrom, DownloadRequest vRequest)
    {
        try
        {
            HttpRequestMessage vMessage = new HttpRequestMessage(HttpMethod.Get, vURL);
            if (vFrom > 0)
            {
                vMessage.Headers.Range = new System.Net.Http.Headers.RangeHeaderValue(vFrom, null);
            }
            using (HttpResponseMessage vResponse = await m_Client.SendAsync(vMessage, HttpCompletionOption.ResponseHeadersRead, vRequest.Token).ConfigureAwait(false))
            {
                // A resume must be answered with the rest of the file (206); a whole file or an error
                // status cannot be appended to what is on disk.
                if (!vResponse.IsSuccessStatusCode || (vFrom > 0 && vResponse.StatusCode != System.Net.HttpStatusCode.PartialContent))
                {
                    Finish(vRequest, ERequestState.Failed, EIncrementalResult.e_Incremental_ServerError);
                    return;
                }
                lock (vRequest)
                {
                    vRequest.Length = vFrom + (vResponse.Content.Headers.ContentLength ?? 0);
                    vRequest.State = ERequestState.Downloading;
                }
                using (Stream vStream = await vResponse.Content.ReadAsStreamAsync().ConfigureAwait(false))
                {
                    byte[] vBuffer = new byte[64 * 1024];
                    int vRead;
                    while ((vRead = await vStream.ReadAsync(vBuffer, 0, vBuffer.Length, vRequest.Token).ConfigureAwait(false)) > 0)
                    {
                        byte[] vFragment = new byte[vRead];
                        Array.Copy(vBuffer, vFragment, vRead);
                        lock (vRequest)
                        {
                            vRequest.Received.Add(vFragment);
                        }
                    }
                }
            }
            Finish(vRequest, ERequestState.Done, EIncrementalResult.e_Incremental_Success);
        }
        catch (Exception)
        {
            Finish(vRequest, ERequestState.Failed, EIncrementalResult.e_Incremental_DownloadError);
        }
    }

    private static void Finish(DownloadRequest vRequest, ERequestState vState, EIncrementalResult vResult)
    {
        lock (vRequest)
        {
            // An abort or time-out already decided how this download ended.
            if (vRequest.State == ERequestState.Aborted || vRequest.State == ERequestState.Failed)
            {
                return;
            }
            vRequest.Result = vResult;
            vRequest.State = vState;
        }
    }

    private IEnumerator WatchDownload(DownloadRequest vRequest)
    {
        while (true)
        {
            List<byte[]> vFragments = null;
            ERequestState vState;
            lock (vRequest)
            {
                if (vRequest.Received.Count > 0)
                {
                    vFragments = vRequest.Received;
                    vRequest.Received = new List<byte[]>();
                }
                vState = vRequest.State;
            }
            if (vFragments != null)
            {
                vRequest.LastDataTime = Time.realtimeSinceStartup;
                ProcessFragments(vFragments);
            }
            else if (vState == ERequestState.Connecting || vState == ERequestState.Downloading)
            {
                if (Time.realtimeSinceStartup - vRequest.LastDataTime > TIME_OUT)
                {
                    lock (vRequest)
                    {
                        vRequest.Result = EIncrementalResult.e_Incremental_TimeOut;
                        vRequest.State = ERequestState.Failed;
                    }
                    vRequest.Abort();
                    vState = ERequestState.Failed;
                }
            }

            if (vState == ERequestState.Aborted)
            {
                status = "Paused";
                yield break;
            }
            if (vState == ERequestState.Done || vState == ERequestState.Failed)
            {
                status = vState == ERequestState.Done ? "Done" : "Failed";
                OnDownloadResult(vRequest.Result);
                yield break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Counts the received bytes into the saved progress. A subclass writes them to its file first
    /// and then calls this.
    /// </summary>
    protected virtual void ProcessFragments(List<byte[]> fragments)
    {
        if (fragments == null || request == null)
        {
            return;
        }
        long vSaved = PlayerPrefs.HasKey("DownloadProgress") ? PlayerPrefs.GetInt("DownloadProgress") : 0;
        for (int i = 0; i < fragments.Count; ++i)
        {
            vSaved += fragments[i].Length;
        }
        PlayerPrefs.SetInt("DownloadProgress", (int)vSaved);
        if (request.Length > 0)
        {
            PlayerPrefs.SetInt("DownloadLength", (int)request.Length);
            progress = Mathf.Clamp01((float)vSaved / request.Length);
        }
        PlayerPrefs.Save();
        status = "Downloading";
    }

    /// <summary>
    /// Called on the main thread once the download ended (not after an Abort).
    /// </summary>
    protected virtual void OnDownloadResult(EIncrementalResult IncrementalResult)
    {
    }
}
