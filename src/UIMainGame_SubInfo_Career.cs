/*
 * Tracks a level's star goals during a career or tutorial race and shows them on the item rows in
 * mCareerInfoList. Init reads the current level's star rules, fills one row per rule and picks the
 * boss or the normal layout. Update then re-checks each goal on alternate frames through
 * GetIsOwnStar and tells each row whether its star is held. Once every row has played its gain
 * animation, a single all-stars event is sent. Some goals also send a hint event the first time
 * they are met, built by GetShowStruct.
 */
using UnityEngine;

/// <summary>
/// 显示BOSS难度的显示
/// </summary>

public class UIMainGame_SubInfo_Career : Controller 
{
    // 是否还需检测全部星星达成
    private bool IsCheckSuccess = true;

    /// <summary>
    /// Null until Init runs; Update does nothing while it is null.
    /// </summary>
    private LevelDataInfo m_CareerInfo;

    private GameCarPlayer m_TargetPlayer;
    private GameCarTank m_TargetBoss;

    // 显示三个条件是否达到的UI
    public UIMainGame_SubInfo_Career_Item[] mCareerInfoList;

    // 普通模式的容器
    public GameObject mCarrerNormal;

    // 如果是BOSS赛的UI
    public GameObject mCarrerPursue;

    // BOSS的血槽
    public UISprite mHPSprite;





    // 比赛胜利
    private bool IsSuccess;




    /// <summary>
    /// Init must run before Update does any work; TargetBoss is read by Update only while the boss
    /// layout is active.
    /// </summary>
    public void Init(GameCarPlayer TargetPlayer, GameCarTank Target, bool IsBossLevel)
    {
        m_TargetPlayer = TargetPlayer;
        m_TargetBoss = Target;

        if (IsBossLevel)
        {
            if (mCarrerPursue != null)
                mCarrerPursue.SetActive(true);

            if (mCarrerNormal != null)
                mCarrerNormal.SetActive(false);
        }
        else
        {
            if (mCarrerNormal != null)
                mCarrerNormal.SetActive(true);

            if (mCarrerPursue != null)
                mCarrerPursue.SetActive(false);
        }


        // The current level must be a GameSceneMainGame or the cast throws; its ID selects the
        // star data.
        m_CareerInfo = DataConfigLevel.Singleton().GetLevelInfoByID(((GameSceneMainGame)GameSceneManager.Singleton().mCurrentLevel).m_ID);
         // Rows are filled from StarsRule while the index is below both the StarsContent length
         // and the row count; extra rules get no row.
         for (int i = 0; i < m_CareerInfo.StarsContent.Length; i ++)
         {
             if (i >= mCareerInfoList.Length)
             {
                 break;
             }
             mCareerInfoList[i].Init(m_CareerInfo.StarsRule[i]);
         }

         // Rows from the star count up to index 4 are hidden; for example, with 3 stars, rows 3
         // and 4 are switched off.
         for (int i = m_CareerInfo.StarsContent.Length; i < 5; i ++)
         {
             mCareerInfoList[i].gameObject.SetActive(false);
         }
    }

    /// <summary>
    /// 逻辑代码，每帧进行检测其三个条件是否达到
    /// </summary>
    void Update()
    {
        // Frames with an even frame count are skipped, so frame 11 is checked and frame 12 is not.
        if (m_CareerInfo == null || Time.frameCount % 2 == 0)
        {
            return;
        }

        if (mCarrerPursue != null && mCarrerPursue.activeSelf) 
        {
            // The boss bar eases toward the boss's HP share instead of jumping, closing part of
            // the gap each checked frame, scaled by Time.deltaTime * 2.
            mHPSprite.fillAmount = Mathf.Lerp(mHPSprite.fillAmount, m_TargetBoss.mHP / m_TargetBoss.mParameter.GetMaxHP(), Time.deltaTime * 2f);
        }

        // Assumed met until a row is found that has not yet played its gain animation.
        IsSuccess = true;

        for ( int i = 0; i < m_CareerInfo.StarsContent.Length; i ++)
        {
            if (i >= mCareerInfoList.Length)
            {
                // With more star rules than rows the method returns here, before the all-stars
                // check, so that event cannot be sent on such a frame.
                return;
            }
            // The row's played-animation flag is read before the row is updated, so a goal's hint
            // is sent on the first frame the goal is met and not after, because SetIsEnableStar
            // then sets the flag.
            mCareerInfoList[i].SetIsEnableStar(GetIsOwnStar(m_CareerInfo.StarsContent[i], m_CareerInfo.StarsContent_Value[i], mCareerInfoList[i].GetIsActiveStarAni(), mCareerInfoList[i].mIconSprite.transform.position));
            if (IsCheckSuccess && !mCareerInfoList[i].GetIsActiveStarAni())
            {
                IsSuccess = false;
            }
        }

        if (IsCheckSuccess && IsSuccess)
        {
            // The flag is cleared as the event is sent, so the all-stars event goes out at most
            // once for this component.
            IsCheckSuccess = false;
            SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_FINISH_ALL_STAR);
        }
    }

    // 指定的条件是否已经达成
    bool GetIsOwnStar(uint StarType, uint StarValue, bool IsSendAniEvent, Vector3 TargetStarPos)
    {
        // StarType picks which player counter is compared with StarValue; most types need the
        // counter to reach the value, while rank, time and collision count must stay at or below
        // it.
        switch (StarType)
        {
            // 超越指定
            case 1:
                // For example, a StarValue of 2 is met while the player is in rank 1 or 2.
                if (m_TargetPlayer.mCurrentRankNumber <= StarValue)
                {
                    if (!IsSendAniEvent)
                    {
                        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_SHOW_HINT, GetShowStruct(JalvoLiaHintType.Special_13, null, 1, TargetStarPos));
                    }
                    return true;
                }
                return false;

                // 完美驾驶
            case 2:
                if (m_TargetPlayer.mCurrentPrefectDrive >= StarValue)
                {
                    return true;
                }
                return false;

                // 完美漂移
            case 3:
                if (m_TargetPlayer.mCurrentPerfectDriftTimes >= StarValue)
                {
                    return true;
                }
                return false;

                // 漂移距离
            case 4:
                if (m_TargetPlayer.mCurrentDriftPrefectDistance >= StarValue || m_TargetPlayer.GetDriftDistance() >= StarValue)
                {
                    return true;
                }
                return false;
                // 完美碰撞
            case 5:
                if (m_TargetPlayer.mCurrentPrefectCollide >= StarValue)
                {
                    return true;
                }
                return false;

                // 完成时间
            case 6:
                // The move time is scaled by 1000 before the compare; for example, 45.5 becomes
                // 45500 and meets a StarValue of 50000.
                if (m_TargetPlayer.mCurrentMoveTime * 1000f <= StarValue)
                {
                    return true;
                }
                return false;

                // 金币数
            case 7:
                if (m_TargetPlayer.mCurrentGold >= StarValue)
                {
                    return true;
                }
                return false;

                // 最低血量
            case 8:
                // StarValue is read as a percentage; for example, 30 becomes 0.3, and the minimum
                // HP must be at least that.
                if (m_TargetPlayer.mCurrentMinHP >= (float)StarValue / 100f)
                {
                    return true;
                }
                return false;

                // 摧毁载具
            case 9:
                if (m_TargetPlayer.mCurrentDestroyCar >= StarValue)
                {
                    return true;
                }
                return false;

                // 击毁道予
            case 10:
                if (m_TargetPlayer.mCurrentDestroyItem >= StarValue)
                {
                    return true;
                }
                return false;

                // 指定时间摧毁车辆
            case 11:
                if (m_TargetPlayer.mDestroyCarInTimes >= StarValue)
                {
                    return true;
                }
                return false;

                // 3倍氮气次数
            case 12:
                if (m_TargetPlayer.mCurrentNo2Times_3 >= StarValue)
                {
                    return true;
                }
                return false;

                // 漂移距离
            case 13:
                if (m_TargetPlayer.mCurrentDriftDistance >= StarValue)
                {
                    if (!IsSendAniEvent)
                    {
                        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_SHOW_HINT, GetShowStruct(JalvoLiaHintType.Special_11, null, 1, TargetStarPos));
                    }
                    return true;
                }
                return false;

                // 无碰撞墙壁
            case 14:
                // Type 14 is never met and type 15 is always met, whatever the player did; unknown
                // types are never met.
                return false;

                // 完美胜利
            case 15:
                return true;
                // 碰撞次数
            case 16:
                if (m_TargetPlayer.mCollideTimes <= StarValue)
                {
                    return true;
                }
                return false;

                // 喷一次氮气1m左右燃尽
            case 17:
                if (m_TargetPlayer.mNo2Time >= StarValue)
                {
                    return true;
                }
                return false;

                // 喷射氮气并撞掉道具
            case 18:
                if (m_TargetPlayer.mCurrentNo2Times >= StarValue)
                {
                    if (!IsSendAniEvent)
                    {
                        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_SHOW_HINT, GetShowStruct(JalvoLiaHintType.Special_10, null, 1, TargetStarPos));
                    }
                    return true;
                }
                return false;

                // 最高速度
            case 19:
                // Max speed is scaled by 10 before the compare; for example, a speed of 12.5
                // becomes 125.
                if (m_TargetPlayer.mCurrentMaxSpeed * 10f >= StarValue)
                {
                    if (!IsSendAniEvent)
                    {
                        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_SHOW_HINT, GetShowStruct(JalvoLiaHintType.Special_12, null, 1, TargetStarPos));
                    }
                    return true;
                }
                return false;
                
            default:
                break;
        }
        return false;
    }


    StructShowGameHint TmpSaveHintStruct;
    /// <summary>
    /// One hint object is kept and overwritten on every call, so each call returns the same
    /// instance, holding only the latest values.
    /// </summary>
    protected StructShowGameHint GetShowStruct(JalvoLiaHintType TargetType, object Values, int HintState = 0, object SubValue = null)
    {
        if (TmpSaveHintStruct == null)
        {
            TmpSaveHintStruct = new StructShowGameHint();
        }

        TmpSaveHintStruct.m_HintState = HintState;

        TmpSaveHintStruct.m_HintType = TargetType;

        TmpSaveHintStruct.m_Value = Values;

        TmpSaveHintStruct.m_SubValue = SubValue;

        return TmpSaveHintStruct;
    }

}
