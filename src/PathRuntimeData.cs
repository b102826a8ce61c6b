/*
 * A recorded path, held as an ordered list of nodes and serialised as a count followed by each
 * node. It is replayed by time: SetCloseRecord finds the two nodes around a time, and
 * GetCloseRecordPos interpolates between them. RealTime values must increase along the list.
 */
using System.Collections.Generic;
using Net;
using UnityEngine;


public class PathRuntimeData
{
    public uint DataCount;                                  // 存储数据数量
    public List<PathRuntimeNode> mRecord = new List<PathRuntimeNode>();
    public ushort CarID;                                    // 记录玩家车辆ID

    /// <summary>
    /// Starting at 1 keeps i − 1 at zero or above in SetCloseRecord.
    /// </summary>
    private int mCurrentIndex = 1;          // 当前的数据位置
    public uint UserID;                                     // 记录附属玩家

    public void FromBin( ByteArray bin )
    {
        // Appends to the existing records; DataCount is replaced by the stored count.
        bin.Get_(out DataCount);
        for (int i = 0; i < DataCount; i++)
        {
            PathRuntimeNode Node = new PathRuntimeNode();
            Node.FromBin(bin);
            mRecord.Add(Node);
        }
    }

    private float mCurrentSpaceTime;
    private int mNextIndex;

    public byte[] ToBin()
    {
        ByteArray bin = new ByteArray();
        DataCount = (uint)mRecord.Count;
        bin.Put(DataCount);
        for (int i = 0; i < DataCount; i++)
            mRecord[i].ToBin(bin);

        return bin.GetData();
    }

    /// <summary>
    /// 设置最近的路程点，因为是递增的，在每次更新的时候，select就根据路数不停缩水。
    /// </summary>
    /// <param name="TargetTime"></param>
    /// <returns></returns>
    public bool SetCloseRecord(float TargetTime)
    {
        // Example: times 0, 0.1 and 0.2 with a target of 0.15 find 0.2 at index 2, giving current
        // 1 and next 2. Returns false, with indexes unchanged, when no later node exists.
        for(int i = mCurrentIndex; i < mRecord.Count; i++)
        {
            if(mRecord[i].RealTime - TargetTime > 0)
            {
                mCurrentIndex = i - 1;
                mNextIndex = i;
                return true;
            }
        }
        return false;
    }

    // 获得最近的路程点位置
    public PathRuntimeNode GetCloseRecord()
    {
        return mRecord[mCurrentIndex];
    }

    public int GetLoseRecordCount()
    {
        return mRecord.Count - mCurrentIndex;
    }

    public Vector3 GetCloseRecordPos(float TargetTime)
    {
        // Needs a prior SetCloseRecord that returned true; in the example above the fraction is
        // (0.15 − 0.1) / 0.1 = 0.5, halfway between the two positions.
        mCurrentSpaceTime = (TargetTime - mRecord[mCurrentIndex].RealTime) / (mRecord[mNextIndex].RealTime - mRecord[mCurrentIndex].RealTime);
        return mRecord[mCurrentIndex].CarPos + (mRecord[mNextIndex].CarPos - mRecord[mCurrentIndex].CarPos) * mCurrentSpaceTime;
    }
}
