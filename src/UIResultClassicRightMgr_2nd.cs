/*
 * Runs the right-hand result panel after a classic race. When the slide-outed event arrives it
 * stores the result info and fills in the rank, the reset time and the gold reward. It then slides
 * the panel in. After the slide it fades in each alpha panel one after another, and once the third
 * fade has had time to end it counts up the reward value.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIResultClassicRightMgr_2nd: UIResultRightMgrBase
{
    public UIResultClassicItemInfo  m_Info;
    public TweenAlpha_Extern[]      m_TweenAlphaList;
    public UIResultRight2ndItem[]   ItemCompList;

    protected uint                  m_RewardValue = 0;
    public string                   m_RewardType;

    protected override void Start()
    {
        base.Start();

        foreach (TweenAlpha_Extern mTweenAlpha in m_TweenAlphaList)
        {
            // Panels start fully transparent so that each fade begins from invisible.
            mTweenAlpha.GetComponent<UIPanel>().alpha = 0f;
        }
    }


    void OnEnable()
    {
        RegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_UIRESULT_RIGHT_SLIDE_OUTED, new RegistFunction(OnHandleUIResultRightSlideOuted));
    }

    void OnDisable()
    {
        UnRegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_UIRESULT_RIGHT_SLIDE_OUTED, new RegistFunction(OnHandleUIResultRightSlideOuted));
    }



    object OnHandleUIResultRightSlideOuted(object arg)
    {
        m_Info = arg as UIResultClassicItemInfo;
        InitGridItem();
        TweenPosition_Extern mTween = SlideIn(m_Info.m_DurationPerPhase, 0f);
        SoundManager.Singleton().m_SoundEffect.Play("UIResult_Bar_Insert");
        EventDelegate.Set(mTween.onFinished, OnSlideInFinish);

        return null;
    }

    void OnSlideInFinish()
    {
        for (int i = 0; i < m_TweenAlphaList.Length; i++)
        {
            // Fades are staggered by m_PhaseSpeed. With a speed of 0.3 and a duration of 0.5,
            // panel 2 starts at 0.6 seconds and the coroutine fires at 1.1.
            m_TweenAlphaList[i].delay = (float)i * m_Info.m_PhaseSpeed;
            m_TweenAlphaList[i].duration = m_Info.m_DurationPerPhase;
            m_TweenAlphaList[i].enabled = true;

            StartCoroutine(OnTweenAlphaVisible(m_TweenAlphaList[i].delay + m_TweenAlphaList[i].duration, i));
        }
    }

    IEnumerator OnTweenAlphaVisible(float vTime, int vIndex)
    {
        yield return new WaitForSeconds(vTime);

        // Only the third item counts up, from 0, and only when a reward was found.
        if (vIndex == 2 && m_RewardValue != 0)
        {
            ItemCompList[2].ScrollValueTo(0, m_RewardValue, m_RewardType, 0.2f);
        }
    }
    public void OnTheLastTweenAlphaFinish()
    {
        // Tells parent objects to show the phase button; no error is raised when nothing handles
        // the message.
        SendMessageUpwards("OnHandlePhaseButtonShow", SendMessageOptions.DontRequireReceiver);
    }

    void InitGridItem()
    {
        RankDataInfo mInfo = DataConfigRank.Singleton().GetTargetRank(zenvodor.app.scene.CompetitionType.eCLASSICAL_COMPETITION, 1);
        LevelRankInfo mRankInfo = m_Info.m_ClassicResultInfo.resultInfo.rankInfo;
        uint id = DataUserManager.Singleton().GetUserInfo().ID;

        List<uint> rankList = new List<uint>(mInfo.RankUInt);
        // Without rank info the player is treated as first.
        int curRank = mRankInfo != null ? mRankInfo.GetRankWithID(id) : 1;
        LogManager.Log("玩家排名:" + curRank);
        int index = 0;
        m_RewardValue = 0;
        int lastRank = (int)rankList[rankList.Count - 1];
        ItemCompList[0].m_DescriptionLabel.text = Localization.Get("第")
                                                   + curRank
                                                   + Localization.Get("名");

        ItemCompList[1].SetDescriptionWithTime(DataUserManager.Singleton().GetUserInstance().classicalResetTime);

        // A reward applies only up to the last listed rank; index takes the position of the entry
        // equal to curRank and otherwise stays 0.
        if (curRank <= lastRank)
        {
            for (int i = 0; i < rankList.Count; i++)
            {
                if (curRank == rankList[i])
                {
                    index = i;
                }
            }
            m_RewardType = Localization.Get("金币");
            m_RewardValue = mInfo.RewardValue[index];
            ItemCompList[2].m_ValueLabel.text = "0" + m_RewardType;
        }
        else
        {
            ItemCompList[2].m_ValueLabel.text = Localization.Get("无");
        }
    }
}
