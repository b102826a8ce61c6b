/*
 * Holds a buy-time reward as a list of item id and count pairs, each kept in ObscuredUInt fields
 * and read back as uint through getters.
 */
using System.Collections.Generic;
using UnityEngine;
using CodeStage;

public class StructBuyTimeRewardItemInfo
{
    ObscuredUInt mItemID;
    ObscuredUInt mItemCount;

    public StructBuyTimeRewardItemInfo(uint ItemID, uint ItemCount)
    {
        mItemID = ItemID;
        mItemCount = ItemCount;
    }
    public uint GetItemID()
    {
        return mItemID;
    }

    public uint GetItemCount()
    {
        return mItemCount;
    }
}

public class StructBuyTimeReward
{
    public List<StructBuyTimeRewardItemInfo> mRewardInfo = new List<StructBuyTimeRewardItemInfo>();
}
