/*
 * Queues item events and shows them one at a time, at most one per second, cycling through the
 * child item slots.
 */
using System;
using System.Collections.Generic;

public class UIMainGame_Rank_Component_ItemManager : Controller
{
    private UIMainGame_Rank_Component_Item[] mItemList;

    private float mCreateTimer = 0;
    private float mCreateTime = 1f;

    private int mCurrentIndex = 0;

    void OnEnable()
    {
        RegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_CAR_ARCHIVE_ITEM, OnHandleArchiveItem);
    }

    void OnDisable()
    {
        UnRegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_CAR_ARCHIVE_ITEM, OnHandleArchiveItem);
    }

	// Use this for initialization
	void Start () 
    {
        mItemList = transform.gameObject.GetComponentsInChildren<UIMainGame_Rank_Component_Item>();
	}

    List<int[]> mCacheItemInfo = new List<int[]>();

    private object OnHandleArchiveItem(object pSender)
    {
        int[] TargetItem = pSender as int[];

        // Null, non-array and empty payloads are dropped, since the item reads index 0.
        if (TargetItem == null || TargetItem.Length == 0)
        {
            return null;
        }

        mCacheItemInfo.Add(TargetItem);
        return null;
    }

    void Update()
    {
        // The timer runs even while the queue is empty, so an item that arrives after a quiet
        // spell shows on the next frame.
        mCreateTimer += UnityEngine.Time.deltaTime;

        if (mCacheItemInfo.Count <= 0)
        {
            return;
        }

        if (mCreateTimer > mCreateTime)
        {
            mCreateTimer = 0;
            // Slots are reused in rotation: with three slots, the fourth item goes back to slot 0.
            mItemList[mCurrentIndex%mItemList.Length].InitArchiveItem(mCacheItemInfo[0]);
            mCacheItemInfo.RemoveAt(0);

            mCurrentIndex++;
        }
    }
}
