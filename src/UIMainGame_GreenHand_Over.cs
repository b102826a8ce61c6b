/*
 * Plays the tutorial's closing hints one after another every mShowSpaceTime seconds, counts hints
 * that report their exit finished, and one second after all have finished resumes the game,
 * restores normal time, requests a level, hides itself and shows the main interface.
 */
using UnityEngine;


public class UIMainGame_GreenHand_Over : UIBase {
    public float mShowSpaceTime;
    /// <summary>
    /// Starts at 5 so the first hint appears on the first frame whenever mShowSpaceTime is below 5.
    /// </summary>
    private float mShowTimer = 5f;
    private int mCurrentIndex = -1;
    public UIMainGame_GreenHand_Over_Hint[] mShowActionList;

    private int CacheFinishMove= 0;
    private bool IsWiitOver = false;
    private float mWaitOverTimer = 0f;

    public void ShowNextAction()
    {
        mCurrentIndex++;
        // The index keeps rising after the last hint, but nothing more is started.
        if ( mCurrentIndex >= mShowActionList.Length )
        {
            return;
        }
        mShowActionList[mCurrentIndex].StartIn( this );
    }

	void Update () 
    {
        mShowTimer += RealTime.deltaTime;
        if (mShowTimer > mShowSpaceTime)
        {
            mShowTimer = 0f;
            ShowNextAction();
        }

        if (IsWiitOver)
        {
            // Unscaled time, so the one second wait also passes while timeScale is 0.
            mWaitOverTimer += RealTime.deltaTime;
            if ( mWaitOverTimer > 1 )
            {
                SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_CONTINUE);
                Time.timeScale = 1;

                DataLevelSendInfo CurrentLevel = new DataLevelSendInfo();
                CurrentLevel.ID = 1000;
                CurrentLevel.MainType = 13;
                CurrentLevel.SubType = 0;
                CurrentLevel.MapPrefab = "Scene_0_1";
                SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL, CurrentLevel);

                SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI , name);
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIMainInterface");
                GlobalConst.isNewHand = true;
            }
        }
	}

    public void OnFinishMove()
    {
        CacheFinishMove++;
        // Each hint reports once after moving out; when the count reaches the list length, the
        // final wait begins.
        if (CacheFinishMove >= mShowActionList.Length)
        {
            IsWiitOver = true;
        }
    }
}
