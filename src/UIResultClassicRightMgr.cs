/*
 * Builds and animates the right column of the classic result screen: a ranking list showing the
 * local player's position. OnHandlePhaseRightShow records the player's rank before and after
 * merging the new distance into the level's rank table, fills the grid with one row per entry, and
 * slides the panel in. After the slide, rows fade in one by one. A finish callback then scrolls to
 * the player's row and lights it, and the rank label counts from the old rank to the new one. Only
 * when that count ends does the continue collider appear; clicking it slides the panel out and
 * raises the slide-out event carrying m_Info.
 */
using System.Collections;
using System.Collections.Generic;
using zenvodor.app.scene;

public class UIResultClassicRightMgr : UIResultRightMgrBase
{
    public UILabel m_LabelRank;
    public UnityEngine.GameObject m_LabelRoot;
    public UnityEngine.GameObject m_ContinueBoxClider;
    public UIResultClassicItemInfo m_Info;
    public LevelDataInfo m_CurrentLevelInfo;
    private int m_OldRank;
    private int m_NewRank;
    public UnityEngine.GameObject m_LankNumAniParent;
    public UnityEngine.GameObject m_CreateLankNumAni;               //创建换名次时的动画
    public UnityEngine.Vector3 m_EulerAnglesForGridRotate = new UnityEngine.Vector3(0f, 0f, 14f);
    public int m_VisibleCount = 6;

    /// <summary>
    /// Shortcut to the rank table carried in the result. It reads through m_Info, so it is only
    /// usable after OnHandlePhaseRightShow has set that field.
    /// </summary>
    LevelRankInfo m_LevelRankInfo
    {
        get { return m_Info.m_ClassicResultInfo.resultInfo.rankInfo; }
    }

    List<RankItemInfo> m_RankInfoList
    {
        get { return m_LevelRankInfo.m_RankDataList; }
    }

    protected override void Start()
    {
        base.Start();
        // The rank label stays hidden until WaitForShowLank activates it. The continue collider
        // stays hidden until OnHandleFinishLabelSlide enables it.
        m_LabelRoot.SetActive(false);
        UIEventListener.Get(m_ContinueBoxClider).onClick = OnContinueClicked;
        m_ContinueBoxClider.SetActive(false);            //点击只有3s后才触发
    }

    void OnHandlePhaseRightShow(UIResultClassicItemInfo vInfo)
    {
        m_Info = vInfo;

        uint player_id = DataUserManager.Singleton().GetUserInfo().ID;
        // With no rank table, both the old and new rank default to 1.
        m_OldRank = m_LevelRankInfo == null ? 1 : m_LevelRankInfo.GetRankWithID(player_id);     //创建新纪录时，创建新排名
        if (m_LevelRankInfo != null)
        {
            RankItemInfo myRankItemInfo = m_LevelRankInfo.RankItemInfoByPlayerID(player_id);
            var newScoreValue = m_Info.m_ClassicResultInfo.carPlayerInfo.mCurrentMoveDistance; //获取当前玩家新的成绩
            // The table changes only when the player has no entry or the new distance beats the
            // stored score. For example, a stored 1200 against a new 900 leaves the entry alone,
            // so the new rank read below matches the old one.
            if (myRankItemInfo == null || (myRankItemInfo != null && newScoreValue > myRankItemInfo.score))
            {
                LogManager.Log("玩家没上榜 || 成绩变好，更新排行榜 Value：" + newScoreValue);
                m_LevelRankInfo.UpdateRankWithValue(player_id, DataUserManager.Singleton().GetUserInfo().UserName, newScoreValue,
                    CompetitionType.eCLASSICAL_COMPETITION, 0);
            }
            else
            {
                LogManager.Log("成绩变坏，不更新排行榜 Value:" + newScoreValue);
            }
        }
        m_NewRank = m_LevelRankInfo == null ? 1 : m_LevelRankInfo.GetRankWithID(player_id);

        LogManager.Log("旧的排名:" + m_OldRank + " 新的排名:" + m_NewRank);

        if (m_Info != null)
        {
            m_CurrentLevelInfo = DataConfigLevel.Singleton().GetLevelInfoByID(m_Info.m_ClassicResultInfo.resultInfo.m_ID);
            InitGridItem();
        }

        TweenPosition_Extern tween = SlideIn(vInfo.m_DurationPerPhase);

        SoundManager.Singleton().m_SoundEffect.Play("UIResult_Bar_Insert", -1);

        // The grid fade-in waits until the slide-in tween has finished, that is, its delay plus
        // its duration.
        StartCoroutine(WaitTimeVisibleGridItem(tween.delay + tween.duration, vInfo));
    }

    IEnumerator WaitTimeVisibleGridItem(float vTime, UIResultClassicItemInfo vInfo)
    {
        yield return new UnityEngine.WaitForSeconds(vTime);

        for (int i = 0; i < m_ItemCount; ++i)
        {
            UnityEngine.Transform tran = m_Grid.transform.GetChild(i);
            TweenAlpha_Extern tweenAlpha = tran.GetComponentInChildren<TweenAlpha_Extern>();
            // Rows from m_VisibleCount - 1 onward share one short fade at delay m_VisibleCount *
            // m_PhaseSpeed / 2; with the default 6 and speed 0.4 that is 1.2 s. Earlier rows fade
            // in staggered by i * speed / 2, so row 4 starts at 0.8 s.
            if (i >= m_VisibleCount - 1)
            {
                tweenAlpha.delay = m_VisibleCount * vInfo.m_PhaseSpeed / 2;
                tweenAlpha.duration = 0.01f;
                if (i == m_VisibleCount - 1)
                {
                    // Only the row at index m_VisibleCount - 1 carries the finish callback. When
                    // there are fewer rows than m_VisibleCount, that index is never reached, so
                    // the branch below calls the callback directly at the last row, before that
                    // row's fade plays.
                    EventDelegate.Set(tweenAlpha.onFinished, OnVisibleGridItemFinish);
                }
            }
            else
            {
                if (m_ItemCount < m_VisibleCount && i == m_ItemCount - 1)
                {//前六个问题
                    OnVisibleGridItemFinish();
                }
                tweenAlpha.delay = i * vInfo.m_PhaseSpeed / 2;
                tweenAlpha.duration = vInfo.m_DurationPerPhase / 2;
            }
            tweenAlpha.enabled = true;
            tweenAlpha.PlayForward();
        }
    }

    private void OnVisibleGridItemFinish()
    {
        // ScrollTo receives the zero-based row index of the new rank. If it returns true, the
        // highlight waits a fixed 0.7 s; otherwise it waits 0.2 s per rank, so rank 3 waits 0.6 s.
        if (ScrollTo(m_NewRank - 1, m_VisibleCount))
        {
            Invoke("LightUpMe", 0.7f);
        }
        else
        {
            Invoke("LightUpMe", 0.2f * m_NewRank);
        }
    }

    private void LightUpMe()
    {
        // Rows are created in rank-list order, so index m_NewRank - 1 is the player's row. If that
        // lookup is null, the highlight is skipped but the rank label still appears.
        UnityEngine.GameObject obj = GameObjectByIndex(m_NewRank - 1);
        if (obj != null)
        {
            SoundManager.Singleton().m_SoundEffect.Play("UIResultRank");
            UIResultRight1stItem item = obj.GetComponent<UIResultRight1stItem>();
            item.ShowLightUpAni();
            item.ItemIsMe = true;
        }

        StartCoroutine(WaitForShowLank(m_LightUpMeTime));
    }

    private IEnumerator WaitForShowLank(float vTime)
    {
        yield return new UnityEngine.WaitForSeconds(vTime);
        m_LabelRoot.SetActive(true);
        m_LabelRank.m_PostfixStr = Localization.Get("名", false);
        // When the rank changed, the label slides from m_OldRank to m_NewRank and calls
        // OnHandleFinishLabelSlide when it ends. Otherwise the text is set directly, with rank 0
        // shown as 1, and the finish handler is called at once.
        if (m_OldRank != m_NewRank)
        {
            m_LabelRank.OnFinishLabelSlide = OnHandleFinishLabelSlide;
            m_LabelRank.SlideTo(m_OldRank, m_NewRank, GlobalConst.SLIDE_SPEED);
        }
        else
        {
            m_LabelRank.text = (m_NewRank == 0 ? 1 : m_NewRank).ToString() + Localization.Get("名", false);
            OnHandleFinishLabelSlide(m_LabelRank);
        }
    }

    void OnHandleFinishLabelSlide(UILabel vLabel)
    {
        SoundManager.Singleton().m_SoundEffect.Play("UIResultRank", -1f);
        UnityEngine.GameObject go = UnityEngine.GameObject.Instantiate(m_CreateLankNumAni) as UnityEngine.GameObject;
        // A new instance of the rank-change animation is created on each call and attached under
        // m_LankNumAniParent at a fixed local position.
        NGUITools.SetLayerWithAttach(go, m_LankNumAniParent, new UnityEngine.Vector3(-381f, 629f, 0f));
        m_ContinueBoxClider.SetActive(true);
    }

    void OnContinueClicked(UnityEngine.GameObject vGo)
    {
        // Deactivating the clicked collider first keeps a second click from starting another
        // slide-out.
        vGo.SetActive(false);
        TweenPosition_Extern tween = SlideOut();
        SoundManager.Singleton().m_SoundEffect.Play("UIResult_Bar_Out", -1);
        EventDelegate.Set(tween.onFinished, OnSlideOutFinish);
    }

    void OnSlideOutFinish()
    {
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_UIRESULT_RIGHT_SLIDE_OUTED, m_Info);
    }

    void InitGridItem()
    {
        // The row count is the rank list size, forced to at least 1 so the player alone is shown
        // when the table is missing or empty.
        m_ItemCount = m_LevelRankInfo == null ? 1 : m_RankInfoList.Count;

        if (m_ItemCount == 0)
        {//为空时初始化一个值
            m_ItemCount = 1;
        }
        // The loop runs m_ItemCount + 1 times. The extra instance is attached, layered and rotated
        // like the others, but the loop breaks before it is named or filled.
        for (int i = 0; i < m_ItemCount + 1; ++i)
        {
            UnityEngine.GameObject go = UnityEngine.GameObject.Instantiate(m_CellItem) as UnityEngine.GameObject;
            GameObjectTool.AttachToFatherWithRestore(go, m_Grid.gameObject);
            NGUITools.SetLayer(go, m_Grid.gameObject.layer);
            go.transform.localEulerAngles = m_EulerAnglesForGridRotate;
            if (i == m_ItemCount)
                break;
            go.name = i.ToString();
            UIResultRight1stItem item = go.GetComponent<UIResultRight1stItem>();
            // With no table entries, the single row shows the local user's name, this run's
            // distance and the user ID. Otherwise row i mirrors m_RankInfoList[i].
            item.m_DescriptionLabel.text = (m_LevelRankInfo == null || m_RankInfoList.Count == 0) ? DataUserManager.Singleton().GetUserInfo().UserName :
                DataConfigPlayer.Singleton().GetPlayerName(m_RankInfoList[i].name, m_RankInfoList[i].char_idx);
            uint score = (uint)((m_LevelRankInfo == null || m_RankInfoList.Count == 0) ? m_Info.m_ClassicResultInfo.carPlayerInfo.mCurrentMoveDistance : m_RankInfoList[i].score);
            item.m_ValueLabel.text = string.Empty + score + Localization.Get("米", false);
            item.InitWith((m_LevelRankInfo == null || m_RankInfoList.Count == 0) ? DataUserManager.Singleton().GetUserInfo().ID : m_RankInfoList[i].char_idx);
            LogManager.Log(string.Empty + i + " " + item.m_DescriptionLabel.text + " " +
                ((m_LevelRankInfo == null || m_RankInfoList.Count == 0) ? string.Empty : string.Empty + m_RankInfoList[i].ranking));
        }

        // Lays out the newly attached children once they are all in the grid.
        m_Grid.Reposition();
    }
}
