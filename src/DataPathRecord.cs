/*
 * A Unity component that holds one recorded path and routes it through DataCompress. It writes the
 * record to a compressed file, sends compressed bytes with the upload event and raises the
 * download event with a URL. It also loads compressed files back into its own record or into a
 * fresh one.
 */
using System;
using Net;
using UnityEngine;

[RequireComponent(typeof(DataUpload))]
public class DataPathRecord : Controller
{
    private static DataPathRecord m_Interface;

    public PathRuntimeData mData = new PathRuntimeData();
    
    /// <summary>
    /// Returns the instance whose Awake ran last; it is null before any Awake has run.
    /// </summary>
    public static DataPathRecord Singleton()
    {
        return m_Interface;
    }

    void Awake()
    {
        m_Interface = this;
    }

    public string CompressData()
    {
        return DataCompress.CompressData( mData.ToBin() );
    }

    public void Clear()
    {
        mData.mRecord.Clear();
    }

    public void UploadRecordPath()
    {
        Debug.Log("本局游戏时间:"+GameSceneMainGame.CurrentTime);
        SendEvent(GameEvent.SysEvent.EVENT_SYS_RECORDPATH_UPLOAD, (object)DataCompress.GetCompressData( mData.ToBin() ) ) ;
    }

    public void DownloadRecordPath(string URL)
    {
        SendEvent(GameEvent.SysEvent.EVENT_SYS_RECORDPATH_DOWNLOAD, URL);
    }

    /// <summary>
    /// The argument is opened as a local file by DataCompress.DecompressData. Nodes are appended to
    /// mData without clearing it, so call Clear first for a clean load; any exception gives false.
    /// </summary>
    public bool DecompressData(string URL)
    {
        try
        {
            mData.FromBin(new ByteArray(DataCompress.DecompressData(URL)));
        }
        catch(Exception e)
        {
            Debug.LogError("加载路径数据失败:" + e);
            return false;
        }
        return true;
    }

    /// <summary>
    /// TargetData is always a new object, so on false it holds whatever nodes were read before the
    /// failure.
    /// </summary>
    public bool DecompressData(string URL, out PathRuntimeData TargetData)
    {
        TargetData = new PathRuntimeData();
        try
        {
            TargetData.FromBin(new ByteArray(DataCompress.DecompressData(URL)));
            Debug.Log("加载路径数据成功:" + TargetData.DataCount);
        }
        catch (Exception e)
        {
            Debug.LogError("加载路径数据失败:" + e);
            return false;
        }
        return true;
    }
}
