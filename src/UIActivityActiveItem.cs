/*
 * One row of the daily activity task list: InitWithID loads the task config, and the row then
 * polls every 0.1 seconds to refresh its description, progress text and completion flag. It
 * notifies callbackFun whenever completion flips, and clicking a row that has a guide closes the
 * activity window and starts that guide.
 */
using UnityEngine;

/************************************************************
 * 作用：日常活动列表单条控制
 ***********************************************************/
public class UIActivityActiveItem : Controller
{
	public UILabel mInfoLabel;						// 活动介绍
	public UILabel mStepLabel;						// 当前任务进度
	public UILabel mValueLabel;						// 完成度
	public UISprite mSpriteBack;

	private uint mTaskMainType = 0;					// 任务类型
	private ActiveConfigInfo mData = null;			// 任务配置
    public bool isFinish;                           // 任务是否完成
    public RegistFunction callbackFun;              // 回调函数
	
	public void InitWithID(uint ID)
	{
		mData = DataConfigActive.Singleton().GetConfigInfoWithID(ID);

		mTaskMainType = mData.Type;

	    // A task counts as finished once its step reaches the last index of Act_Point; with three
	    // points, step 2 is finished.
	    isFinish = ActivityActiveDataManager.Singleton().GetStepWithTaskID(mData.ID) >= mData.Act_Point.Length - 1;

		// Alternating backgrounds by ID parity give the list striped rows.
		mSpriteBack.spriteName = (ID % 2 == 0)? "UICommonForm_1": "UICommonForm_3";

		InvokeRepeating("UpdateLabelInfo", 0.0f, 0.1f);
	}
	
	// 更新描述信息
	private void UpdateLabelInfo()
	{
		if (null == mData)
			return;

		// 任务描述
		mInfoLabel.text = mData.Intro;

        // 更新任务完成标志
        int step = ActivityActiveDataManager.Singleton().GetStepWithTaskID(mData.ID);
        bool current = step >= mData.Act_Point.Length - 1;
        if (current != isFinish)
        {
            isFinish = current;
            // Fires only on a change, with a null argument, so the owner is not notified on every
            // poll.
            if (callbackFun != null) callbackFun(null);
        }

		// 任务目标描述
		mStepLabel.text = string.Format(isFinish?mData.Target[1]:mData.Target[0], ActivityActiveDataManager.Singleton().GetValueWithType(mData.Type));

        // 完成度
        mValueLabel.text =  Localization.Get("UIActive_1") + mData.Act_Point[step] + "/" + mData.Act_Point[mData.Act_Point.Length - 1];
	}

	public void OnClickItem()
	{
		if (mData == null)
			return;
		
		// A guideID of 0 means the task has no guide, so the click does nothing.
		if (mData.guideID == 0)
			return;

		SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UIActive");
		UIGuideManager.Singleton().showGuideById(mData.guideID);
	}
}
