/*
 * Packs a byte array into a length-prefixed gzip layout and unpacks it again. The first four bytes
 * hold the uncompressed length, written by BitConverter as an Int32 in the platform's byte order,
 * and gzip data follows. CompressData writes that layout to a new file under Application.dataPath
 * and returns its path, and GetCompressData builds the same bytes in memory. DecompressData reads
 * such a file back and uses the prefix to size its output buffer.
 */
using System;
using System.IO;
using Net;
using UnityEngine;

using ICSharpCode.SharpZipLib;
using ICSharpCode.SharpZipLib.GZip;

public class DataCompress
{
    /// <summary>
    /// 文件头作为解压数据判断。
    /// 解压后存入Buffer，对比文件头，如果不是，则进入异常判定。
    /// </summary>
    /// <param name="Data"></param>
    /// <returns></returns>
    public static string CompressData(byte[] Data)
    {
        if (Data.Length <= 0)
            return string.Empty;
        // The name joins the current tick count with Random.Range(0, 1000), which for ints yields
        // 0 to 999, so two calls in the same tick collide only when both draws match.
        string mPath = Application.dataPath + "/Road_" + System.DateTime.Now.Ticks + "_"+UnityEngine.Random.Range(0, 1000);
        
            FileStream mStream;
        try{
            mStream = File.Open(mPath, FileMode.Create);
            mStream.Write( System.BitConverter.GetBytes(Data.Length), 0 , 4 );      // 写入未压缩文件长度

            GZipOutputStream compressStream = new GZipOutputStream(mStream);
            compressStream.Write(Data, 0, Data.Length);
            compressStream.Flush();
            // Finish ends the deflate data and writes the gzip trailer without closing mStream, so
            // the Flush and Close that follow still act on it.
            compressStream.Finish();
            
            mStream.Flush();
            mStream.Close();
        }
        catch (Exception e){
              UnityEngine.Debug.LogError("Write Data To File Error:" + e);
            return string.Empty;
        }
        return mPath;
    }

    /// <summary>
    /// 网络格式，获得压缩的二进制流数据。
    /// </summary>
    /// <param name="Data"></param>
    /// <returns></returns>
    public static byte[] GetCompressData(byte[] Data)
    {
        if (Data.Length <= 0)
            return null;
        try
        {
            MemoryStream mStream = new MemoryStream();
            mStream.Write(System.BitConverter.GetBytes(Data.Length), 0, 4);      // 写入未压缩文件长度

            GZipOutputStream compressStream = new GZipOutputStream(mStream);

            compressStream.Write(Data, 0, Data.Length);
            compressStream.Flush();
            compressStream.Finish();

            return mStream.ToArray();
        }
        catch (Exception e)
        {
              UnityEngine.Debug.LogError("Write Data To File Error:" + e);
            return null;
        }
    }

    /// <summary>
    /// Returns null for a null or empty path, for a file of four bytes or fewer, for a length
    /// prefix outside the accepted range, or on any read error.
    /// </summary>
    public static byte[] DecompressData(string Path)
    {
        if (string.IsNullOrEmpty(Path))
            return null;
        
        try
        {
            using (FileStream mFile = File.Open(Path, FileMode.Open))
            {
            if (mFile.Length <= 4)
                return null;
            byte[] UncompressLegnthTail = new byte[4];                                  // 用于获得压缩文件长度
            mFile.Read(UncompressLegnthTail, 0, 4);                                     // 获得未压缩文件的长度
            int UncompressLength = System.BitConverter.ToInt32(UncompressLegnthTail, 0);
            // Example: a 104-byte file leaves 100 compressed bytes, so a prefix above 103200 or
            // below zero is rejected before the buffer is allocated.
            long MaxUncompressLength = (mFile.Length - 4) * 1032L;                     // deflate 最大压缩比约为 1032:1
            if (UncompressLength < 0 || UncompressLength > MaxUncompressLength)
            {
                UnityEngine.Debug.LogError("Load Data Form File Error: invalid uncompressed length " + UncompressLength);
                return null;
            }
            byte[] mBuffer = new byte[UncompressLength];

            GZipInputStream compressStream = new GZipInputStream(mFile);
            int Size = 0;
            int LeftSize = mBuffer.Length;
            // Reading stops when Read returns zero or less; if the gzip data ends early, the
            // unfilled tail of mBuffer stays zero.
            while (true)
            {
                int result = compressStream.Read(mBuffer, Size, LeftSize);
                if (result <= 0)
                    break;
                Size += result;
                LeftSize -= result;
            }

            return mBuffer;
            }
        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogError("Load Data Form File Error:" + e);
            return null;
        }
    }
}
