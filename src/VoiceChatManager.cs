/*
 * Wraps a VoiceController sibling component to record, upload and play voice clips. After
 * stopRecordVoice, the controller's record callback optionally builds an upload string from the
 * clip name, its length and the chat type, and sends it as an event. Playback goes through
 * curVoiceFile: playFile polls every 0.1 seconds until that file exists, and a stop started by
 * playVoiceFile is followed by PlayFinished, which schedules the pending file. The recording
 * folder is emptied on every Start.
 */
using UnityEngine;
using System;
using System.IO;
using static zenvodor.protocol.ss2c;
using static GameEvent;
using altavex;

public class VoiceChatManager : Controller
{
    /// <summary>
    /// Set in Awake and returned by instance(); it stays null until an instance has woken.
    /// </summary>
    private static VoiceChatManager m_instance;
    private VoiceController m_controller;

    private bool m_needUpload = false;
    private int m_chat_type;

    public static VoiceChatManager instance()
    {
        return m_instance;
    }

    public string localDir = string.Empty;

    void Awake()
    {
        m_instance = this;
    }

    void Start()
    {
        initManager();
    }

    public void initManager()
    {
        // Start empties this folder each time, so recordings from earlier sessions are removed.
        localDir = Application.persistentDataPath + "/VoiceRecord/";
        VoiceChatManager.instance().clearVoices();

        m_controller = GetComponent<VoiceController>();
        m_controller.onPlayFinishedDelegate = PlayFinished;
        m_controller.onRecordFinishedDelegate = RecordFinished;
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {

    }

    protected object OnDownloadSuccess(object pSender)
    {
        m_controller.PlayVoiceFile((pSender as string));
        return null;
    }

    void PlayFinished(string filename)
    {
        LogManager.Log("播放完成：" + filename);
        // When playVoiceFile stopped the old clip to switch files, this schedules the pending one
        // after 0.2 seconds.
        if (curVoiceFile != string.Empty)
        {
            if (IsInvoking("playFile"))
                CancelInvoke("playFile");
            Invoke("playFile", 0.2f);
        }
    }
    
    void RecordFinished(string voiceFileName)
    {
        // 录音结束后上传
        LogManager.Log("录音成功：" + voiceFileName);
        // Uses the chat type and upload flag saved by the last stopRecordVoice call.
        if (m_needUpload)
            uploadVoice(m_chat_type);
    }

    // 开始录音
    public void startRecordVoice()
    {
        m_controller.VoiceRecordingBegin();
    }
    // 结束录音
    public void stopRecordVoice(int chat_type, bool needUpload = false)
    {
        LogManager.Log("停止录音  chat_type = " + chat_type + "needUpload = " + needUpload);
        m_needUpload = needUpload;
        m_chat_type = chat_type;
        m_controller.VoiceRecordingEnd();
    }

    string curVoiceFile = string.Empty;
    /// <summary>
    /// 播放指定文件的语音，如果当前有其他语音这播放，则会中断另一个
    /// </summary>
    public void playVoiceFile(string fileName)
    {
        // Asking again for the file that is already pending is ignored; curVoiceFile is cleared
        // once played, so the same file can be replayed later.
        if (fileName == curVoiceFile)
            return;
        LogManager.Log("开始播放" + fileName);

        curVoiceFile = fileName;
        // While another clip plays, only StopPlay is called here; PlayFinished starts the new
        // file.
        if (m_controller.mIsPlayingVoice)
        {
            LogManager.Log("停止正在播放的声音");
            m_controller.StopPlay();
            return;
        }
        Invoke("playFile", 0.1f);
    }

    /// <summary>
    /// 停止当前正在播放的声音
    /// </summary>
    public void stopCurPlayingVoice()
    {
        LogManager.Log("开始下载时停止正在播放的声音");
        curVoiceFile = string.Empty;
        if (m_controller.mIsPlayingVoice)
        {
            m_controller.StopPlay();
        }
    }

    void playFile()
    {
        if (IsInvoking("playFile"))
            CancelInvoke("playFile");

        // Keeps polling every 0.1 seconds until the file exists, for example while it is still
        // downloading, with no limit on retries.
        if (hasFile(curVoiceFile))
        {
            m_controller.PlayVoiceFile(curVoiceFile);
            curVoiceFile = string.Empty;
        }
        else
        {
            Invoke("playFile", 0.1f);
        }
    }

    public bool hasFile(string fileName)
    {
        if (File.Exists(fileName))
        {
            return true;
        }
        else
            return false;
    }


    #region 录音文件操作
    public void clearVoices()
    {
        createVoiceDir();

        // Deletes only the files directly in the folder; subdirectories are left alone.
        string[] files = Directory.GetFiles(localDir);
        foreach (string s in files)
            File.Delete(s);
    }

    string getFileName()
    {
        string fileName = TimeUtils.TimeSince2009.ToString();
        int ri = UnityEngine.Random.Range(0, 1000);
        fileName += ri.ToString() + ".spx";

        return fileName;
    }

    public void uploadVoice(int chat_type)
    {
        LogManager.Log("开始上传!");
        // The recorded length is rounded to one decimal; for example, 3.46 seconds becomes 3.5.
        float time = (float)(Decimal.Round((Decimal)m_controller.RecordedTimeInterval(), 1));
        // Builds "name|seconds|chat_type", for example "voice.spx|3.5|2", as the upload event's
        // payload.
        string wavdata =  m_controller.NameOfTheRecordedVoice() + "|"  + time + "|" + chat_type;
        LogManager.Log(wavdata);
        SendEvent(GameEvent.SysEvent.EVENT_SYS_VOICERECORD_UPLOAD, wavdata);
    }

    public void createVoiceDir()
    {
        if (!Directory.Exists(localDir))
        {
            Directory.CreateDirectory(localDir);
        }
    }
    #endregion

    #region 生命周期
    void Update()
    {

    }
    #endregion
}
