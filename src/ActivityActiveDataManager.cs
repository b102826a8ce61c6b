/*
 * Tracks the player's activity progress and reward claims on the client, mirroring server messages
 * into a per-type list of progress values. Full list snapshots arrive in pages that collect in a
 * cache and replace the live list only when the last page arrives; single-type change messages
 * update or add one entry in place. Progress thresholds come from the activity config and reward
 * thresholds from the reward config. Claimed rewards are read from bits of the user's award flag,
 * and claim or test requests go back to the server as events. The instance is reached through a
 * static reference that is set in Awake.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ActivityActiveDataManager : DataUserBase
{
    /// <summary>
    /// Set in Awake, so Singleton returns null until this component has awoken.
    /// </summary>
    private static ActivityActiveDataManager m_Interface;
    /// <summary>
    /// Live progress list: one entry per activity type, holding that type's current value.
    /// </summary>
    private List<zenvodor.app.activity.BinActiveData2C> mDataInfo = new List<zenvodor.app.activity.BinActiveData2C>();
    private DataConfigActiveReward mRewardConfig;
    /// <summary>
    /// Holds pages of a list snapshot until the page marked as last arrives, so readers never see a
    /// half-filled list.
    /// </summary>
    private List<zenvodor.app.activity.BinActiveData2C> mCacheList = new List<zenvodor.app.activity.BinActiveData2C>();

    private void Awake()
    {
        m_Interface = this;
    }

    /// <summary>
    /// Returns true if any reward is both unclaimed and affordable. Reward ids run from 1 to
    /// GetRewardCount, and each id is used both as the claim-flag bit and as the config id; only
    /// the first Act_Point entry is compared with the player's total.
    /// </summary>
    public bool GetIsCountGetReward()
    {
        for (int i = 0; i < m_RewardConfig.GetRewardCount(); i++)
        {
            if (!GetIsPlayerGetActiveItem(i + 1) && (GetPlayerTotalActiveValue() >= m_RewardConfig.GetConfigInfoWithID((uint)(i + 1)).Act_Point[0]))
            {
                return true;
            }
        }
        return false;
    }

    public bool GetIsPlayerGetActiveItem(int FlagID)
    {
        // Tests bit FlagID of the claim mask, e.g. mask 6 (binary 110) with FlagID 2 gives 6 & 4 =
        // 4 > 0, so the reward counts as claimed.
        return ((DataUserManager.Singleton().GetUserInfo().active_award_flag & (((int) 1) << FlagID)) > 0);
    }

    public uint GetPlayerTotalActiveValue()
    {
        return DataUserManager.Singleton().GetUserInfo().active_sum;
    }

    public int GetStepWithTaskID(uint ID)
    {
        ActiveConfigInfo configInfoWithID = DataConfigActive.Singleton().GetConfigInfoWithID(ID);
        // An unknown task id is logged and reported as step 0, the same result as "no threshold
        // reached".
        if (configInfoWithID == null)
        {
            Debug.LogError("No Target Active Info With ID:" + ID);
            return 0;
        }
        return this.GetStepWithValue(this.GetValueWithType(configInfoWithID.Type), configInfoWithID.Target_Num);
    }

    /// <summary>
    /// Returns the 1-based index of the highest threshold the value meets, scanning from the end;
    /// with thresholds {10, 30, 60} a value of 35 gives 2 and a value of 5 gives 0.
    /// </summary>
    private int GetStepWithValue(uint Value, int[] ValueArray)
    {
        for (int i = ValueArray.Length - 1; i >= 0; i--)
        {
            if (Value >= ValueArray[i])
            {
                return (i + 1);
            }
        }
        return 0;
    }

    public uint GetValueWithType(uint Type)
    {
        // Returns the first entry of the matching type, or 0 when that type has no entry yet.
        for (int i = 0; i < this.mDataInfo.Count; i++)
        {
            if (((uint) this.mDataInfo[i].type) == Type)
            {
                return this.mDataInfo[i].value;
            }
        }
        return 0;
    }

    private void OnDisable()
    {
        // These must be the same events and handlers that OnEnable registers, so that a disabled
        // object stops receiving messages.
        base.UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_SHOW_ACTIVE_LIST_INFO, new RegistFunction(this.OnHandleNotifyActiveList));
        base.UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ACTIVE_CHANGE, new RegistFunction(this.OnHandleNotifyActiveChange));
    }

    private void OnEnable()
    {
        base.RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_SHOW_ACTIVE_LIST_INFO, new RegistFunction(this.OnHandleNotifyActiveList));
        base.RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ACTIVE_CHANGE, new RegistFunction(this.OnHandleNotifyActiveChange));
    }

    private object OnHandleNotifyActiveChange(object pSender)
    {
        zenvodor.protocol.ss2c.RepActiveChange change = pSender as zenvodor.protocol.ss2c.RepActiveChange;
        // The change is an upsert, so a type the list has not seen yet is added rather than
        // dropped.
        this.SetValueWithType((uint) change.type, change.activityProgress.value);
        Debug.Log("Change Active Type:" + change.type + " " + change.type + " To Value:" + change.activityProgress.value);
        return null;
    }

    private object OnHandleNotifyActiveList(object pSender)
    {
        zenvodor.protocol.ss2c.RepShowActiveList list = pSender as zenvodor.protocol.ss2c.RepShowActiveList;
        // Only the first amount elements of elems are read; the live list keeps its old contents
        // until is_over is 1.
        for (int i = 0; i < list.amount; i++)
        {
            this.mCacheList.Add(list.elems[i]);
        }
        if (list.is_over == 1)
        {
            // Clears and refills the live list so the completed snapshot replaces it wholesale,
            // then empties the cache for the next snapshot.
            this.mDataInfo.Clear();
            for (int j = 0; j < this.mCacheList.Count; j++)
            {
                this.mDataInfo.Add(this.mCacheList[j]);
            }
            this.mCacheList.Clear();
        }
        return null;
    }

    public static ActivityActiveDataManager Singleton()
    {
        return m_Interface;
    }

    public void SendGetActiveItem(int FlagID)
    {
        zenvodor.protocol.c2ss.ReqActiveAward award = new zenvodor.protocol.c2ss.ReqActiveAward();
        // FlagID is cut to a byte here, so it must fit in 0–255.
        award.rule = (byte) FlagID;
        base.SendEvent(GameEvent.WebEvent.kMSGIDX_ACTIVE_AWARD, award);
    }

    public void SendTestActiveInfo(uint MainType, uint Value)
    {
        zenvodor.protocol.c2ss.ReqActiveTest test = new zenvodor.protocol.c2ss.ReqActiveTest();
        // MainType is cut to a byte before it becomes an ActiveType.
        test.type = (zenvodor.app.activity.ActiveType) ((byte) MainType);
        test.value = Value;
        base.SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_ACTIVE_TEST, test);
    }

    public void SetValueWithType(uint Type, uint Value)
    {
        int index;
        for (index = 0; index < this.mDataInfo.Count; index++)
        {
            if (((uint) this.mDataInfo[index].type) == Type)
            {
                this.mDataInfo[index].value = Value;
                return;
            }
        }
        // When no entry of this type exists, a new one is appended, so each type appears at most
        // once as long as changes come through here.
        this.mDataInfo.Add(new zenvodor.app.activity.BinActiveData2C());
        this.mDataInfo[this.mDataInfo.Count - 1].type = (zenvodor.app.activity.ActiveType) Type;
        this.mDataInfo[this.mDataInfo.Count - 1].value = Value;
    }

    /// <summary>
    /// Fetches the reward config singleton lazily on first use and keeps it; a null result is
    /// fetched again on the next access.
    /// </summary>
    private DataConfigActiveReward m_RewardConfig
    {
        get
        {
            if (this.mRewardConfig == null)
            {
                this.mRewardConfig = DataConfigActiveReward.Singleton();
            }
            return this.mRewardConfig;
        }
    }
}
