/*
 * Animates the left column of the classic result screen. The init broadcast pushes every grid row
 * right by m_SlideDelta. The left-phase broadcast fills four rows with captions and tweens them
 * back in one after another. When each row arrives, a coroutine scrolls its number up from zero
 * (distance on row 0, gold on row 1) or, for row 3, shows the continue collider after one more
 * phase step. Clicking continue forwards the same item info to m_ObjectNextShow as
 * OnHandlePhaseRightShow, which starts the right panel.
 */
using System.Collections;
using zenvodor.app.scene;

public class UIResultClassicLeftMgr : UIResultLeftMgrBase
{
    public UIResultClassicItemInfo m_Info;
    public DataConfigClassicsRewardInfo m_RewardInfo;
    public DataConfigClassicsRewardInfo m_NextRewardInfo;

    void OnHandlePhaseInitShow()
    {
        for (int i = 0; i < m_Grid.transform.childCount; ++i)
        {
            UnityEngine.Transform trans = m_Grid.transform.GetChild(i);
            // Applying the offset before any tween lets SlideItemInFromRight use the current
            // position as the start and subtract the same delta, so each row lands back at its
            // layout position.
            trans.transform.localPosition = new UnityEngine.Vector3(trans.transform.localPosition.x + m_SlideDelta, trans.transform.localPosition.y, trans.transform.localPosition.z);
        }
    }

    void OnHandlePhaseLeftShow(UIResultClassicItemInfo vInfo)
    {
        m_Info = vInfo;
        if (m_Info != null)
        {
            // Looks up the reward tier for the distance driven, truncated to uint, and gets the
            // next tier through the out parameter.
            m_RewardInfo = DataConfigClassicsReward.Singleton().GetInfoByValue((uint)m_Info.m_ClassicResultInfo.carPlayerInfo.mCurrentMoveDistance,
                out m_NextRewardInfo);
            SetItemInfo(m_Info);
        }

        SlideItemInFromRight(vInfo);
    }

    private void SlideItemInFromRight(UIResultClassicItemInfo vInfo)
    {
        for (int i = 0; i < m_Grid.transform.childCount; ++i)
        {
            UnityEngine.Transform trans = m_Grid.transform.GetChild(i);
            TweenPosition_Extern tween = trans.GetComponent<TweenPosition_Extern>();
            tween.from = trans.transform.localPosition;
            tween.to = new UnityEngine.Vector3(trans.transform.localPosition.x - m_SlideDelta, trans.transform.localPosition.y, trans.transform.localPosition.z);
            // Rows are staggered by index. With m_PhaseSpeed 0.3 and duration 0.5, row 2 starts at
            // 0.6 s and its value handling begins at 1.1 s.
            tween.delay = i * vInfo.m_PhaseSpeed;
            StartCoroutine(WaitTimePlaySlideInSound(tween.delay));
            tween.duration = vInfo.m_DurationPerPhase;
            // The finish coroutine is timed from delay plus duration rather than hooked to the
            // tween's finish event, so it relies on both values being final at this point.
            StartCoroutine(OnTweenPosFinish(tween.delay + tween.duration, i, UIResultLeftItemByIndex(i)));

            tween.enabled = true;
            tween.PlayForward();
        }
    }

    IEnumerator WaitTimePlaySlideInSound(float vTime)
    {
        yield return new UnityEngine.WaitForSeconds(vTime);
        SoundManager.Singleton().m_SoundEffect.Play("UIResult_Bar_Insert", -1);
    }

    private void SetItemInfo(UIResultClassicItemInfo vInfo)
    {
        //行驶距离
        UIResultLeftItem item = UIResultLeftItemByIndex(0);
        // Rows 0 and 1 get only their captions here. Their values are filled later by
        // ScrollValueTo in OnTweenPosFinish.
        item.m_DescriptionLabel.text = Localization.Get("行驶距离", false);

        LogManager.Log("des0:" + item.m_DescriptionLabel.text + " value:" + item.m_ValueLabel.text);

        //奖金
        item = UIResultLeftItemByIndex(1);
        item.m_DescriptionLabel.text = Localization.Get("获得奖金", false);

        LogManager.Log("des1:" + item.m_DescriptionLabel.text + " value:" + item.m_ValueLabel.text);

        GameCarPlayer player = m_Info.m_ClassicResultInfo.carPlayerInfo;
        //下一阶段
        item = UIResultLeftItemByIndex(2);
        // Row 2's caption and row 3's value come from the static GameCarPlayer.m_NextDistance and
        // m_NextReward, not from the result passed in.
        item.m_DescriptionLabel.text = Localization.Get("再多行驶   ", false) + GameCarPlayer.m_NextDistance + "米";

        LogManager.Log("des2:" + item.m_DescriptionLabel.text + " value:" + item.m_ValueLabel.text);

        //拿奖金
        item = UIResultLeftItemByIndex(3);
        item.m_DescriptionLabel.text = Localization.Get("可拿奖金", false);

        item.m_ValueLabel.text = string.Empty + GameCarPlayer.m_NextReward;

        LogManager.Log("des3:" + item.m_DescriptionLabel.text + " value:" + item.m_ValueLabel.text + " " +
            GameSceneTimerManager.Singleton().GetNextActiveProps().m_AddRewardValue + " " + player.mCurrentGold);
    }

    private UIResultLeftItem UIResultLeftItemByIndex(int vIndex)
    {
        // Requires the grid to have a child at vIndex that carries a UIResultLeftItem. This class
        // uses indices 0 to 3.
        UnityEngine.Transform trans = m_Grid.transform.GetChild(vIndex);
        UIResultLeftItem item = trans.GetComponent<UIResultLeftItem>();

        return item;
    }

    private IEnumerator OnTweenPosFinish(float vTime, int vIndex, UIResultLeftItem vItem)
    {
        yield return new UnityEngine.WaitForSeconds(vTime);
        switch (vIndex)
        {
            case 0:
                vItem.ScrollValueTo(0, (long)m_Info.m_ClassicResultInfo.carPlayerInfo.mCurrentMoveDistance, "米", 0.2f);
                break;
            case 1:
                GameCarPlayer player = m_Info.m_ClassicResultInfo.carPlayerInfo;
                vItem.ScrollValueTo(0, (uint)player.mCurrentGold, string.Empty, 0.2f);
                break;
            case 3:
                // Row 3 is the last to arrive, so its finish waits one more m_PhaseSpeed and then
                // enables the continue collider. Row 2 takes no action here.
                StartCoroutine(OnWaitTimeSetContinueBoxCliderVisible(m_Info.m_PhaseSpeed));
                break;
            default:
                break;
        }
    }

    private IEnumerator OnWaitTimeSetContinueBoxCliderVisible(float vTime)
    {
        yield return new UnityEngine.WaitForSeconds(vTime);
        SetContinueBoxCliderVisible();
    }

    protected override void OnContinueClicked(UnityEngine.GameObject vGo)
    {
        base.OnContinueClicked(vGo);
        // Passes the same item info on, so the right panel reads the same result and timing.
        m_ObjectNextShow.SendMessage("OnHandlePhaseRightShow", m_Info);
    }
}
