/*
 * Fills one challenge grid item from the reward config for its position: cost icon, fee label and
 * first reward picture and name. It also listens for ranking replies and updates the item's
 * distance label from the entry whose idx equals its position. ShowRaceInfo must run first to set
 * m_Index, or the distance lookup matches idx 0.
 */
using UnityEngine;
using System.Collections.Generic;
using zenvodor.app.scene;
using static zenvodor.protocol.ss2c;

public class UIRaceDetailInfo : Controller
{
    public UITexture m_Texture;
    public UISprite m_CostIcon;
    public UILabel m_DisLabel;
    public UILabel m_FeeLabel;
    public UILabel m_RewardLabel;

    private int m_Index;

    void Start()
    {

    }

    void OnEnable()
    {
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_CHALLENGE_RANGE_LIST, new RegistFunction(OnHandleRepChallengeRangeInfo));
    }

    void OnDisable()
    {
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_CHALLENGE_RANGE_LIST, new RegistFunction(OnHandleRepChallengeRangeInfo));
    }

    public void ShowRaceInfo(int index, ClientCompetitionEle ele, LevelDataInfo level)
    {
        m_Index = index;

        // Reward rows are looked up by the level's main type and the 1-based position, so position
        // 0 reads row 1.
        List<InstanceRewardConfigInfo> rewardInfos = DataConfigInstanceReward.Singleton().GetRewardConfigInfo((uint)level.MainType, (uint)(m_Index + 1));
        if (rewardInfos.Count == 0)
        {
            LogManager.LogError("没有获取到相应的奖励信息！");
            return;
        }

        // Cost IDs other than 3 or 4 leave the icon sprite unchanged.
        switch (rewardInfos[0].CostID)
        {
            //钻石
            case 3:
                m_CostIcon.spriteName = "UI_Common_Icon_Diamond";
                break;
            //金币
            case 4:
                m_CostIcon.spriteName = "UI_Common_Icon_Gold_1";
                break;
        }
        // Fee is base times factor to the power of plays, e.g. 500 * 1.5^2 = 1125.
        float fee = Mathf.Pow(rewardInfos[0].CostValue[1], ele.times) * rewardInfos[0].CostValue[0];
        // Above 100000 the fee is shown in units of 10000 with a suffix, e.g. 300000 shows 30.
        if (fee > 100000)
        {
            m_FeeLabel.text = (fee / 10000).ToString() + Localization.Get("TXT_24");
        }
        else
        {
            m_FeeLabel.text = fee.ToString();
        }

        // Logs the fee from the level's own entry fee values, which may differ from the reward
        // config values shown above.
        LogManager.Log("Index:" + index + " Times:" + ele.times + " Fee:" + Mathf.Pow(level.EntryFee_Value[1], ele.times) * level.EntryFee_Value[0]);

        RewardShowInfo info = AwardHandle.GetRewardShowInfo(rewardInfos[0].rewards[0]);

        if (info != null)
        {
            m_Texture.mainTexture = info.texture;
            m_RewardLabel.text = info.Name;
        }
    }

    private object OnHandleRepChallengeRangeInfo(object pSender)
    {
        RepChallengeRangeList rep = pSender as RepChallengeRangeList;
        int distance = GetChallengeDistance(m_Index, rep.elems);
        // A return of -1 means no match, and the label keeps its previous text.
        if (distance != -1)
        {
            // Integer division drops the remainder, e.g. 12345 becomes 123.
            m_DisLabel.text = (int)(distance / 100) + " " + Localization.Get("TXT_19");
        }
        return null;
    }

    private int GetChallengeDistance(int index, RangeEle[] elems)
    {
        for (int i = 0; i < elems.Length; i++)
        {
            if (elems[i] == null) continue;
            if (elems[i].idx == index)
            {
                return (int)elems[i].range;
            }
        }
        // -1 rather than 0 so a real distance of 0 is still displayed.
        return -1;
    }
}
