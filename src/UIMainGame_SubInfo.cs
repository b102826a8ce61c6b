/*
 * Chooses which race-rule panel to show during a race from the main race type and the rule type.
 * SetShowSunInfo first turns on the generic rank and info objects, then each branch hides the ones
 * its mode does not use, switches on one sub-panel and hands it the player, plus the boss or the
 * challenge score where the panel needs them. Each sub-panel then refreshes itself in its own
 * Update from the references it was given.
 */
using UnityEngine;

// 车辆比赛中的子规则UI

public class UIMainGame_SubInfo  : MonoBehaviour 
{
    // 经典比赛的距离赛
    public UIMainGame_SubInfo_Distance m_Classical_Distance;

    // 经典比赛的甩尾赛
    public UIMainGame_SubInfo_Drift m_Classical_Drift;

    // 经典比赛的追逐战
    public UIMainGame_SubInfo_Pursue m_Classical_Pursue;

    // 经典比赛的氮气赛
    public UIMainGame_SubInfo_ShootNo2 m_Classical_ShootNo2;

    // 挑战赛，距离赛
    public UIMainGame_SubInfo_ChallengeDistance m_Challenge_Distance;

    // 挑战赛，甩尾赛
    public UIMainGame_SubInfo_ChallengeDrift m_Challenge_Drift;

    // 挑战赛，黄金赛
    public UIMainGame_SubInfo_Golden m_GoldenInfo;

    // 挑战赛，宝箱赛
    public UIMainGame_SubInfo_Material m_Material;

    // 普通模式，距离，氮气和甩尾
    public GameObject m_NorInfo;

    // 普通模式，排名
    public GameObject m_NorRank;

    // 新手引导，BOSS赛
    public UIMainGame_SubInfo_Career m_CarrerInfo;

    /// <summary>
    /// Sub-panels are only switched on here; nothing in this method turns one off, so a panel
    /// switched on by an earlier call stays visible. A main type that matches no branch keeps both
    /// generic objects visible and adds no sub-panel.
    /// </summary>
    public void SetShowSunInfo( JalvoLiaMainType MainType, JalvoLiaRuleType SubType, GameCarTank TargetBoss, GameCarPlayer TargetPlayer, int ChallengeScore)
    {
        m_NorRank.SetActive(true);
        m_NorInfo.SetActive(true);

        // 经典比赛
        if (MainType == JalvoLiaMainType.Classics)
        {
            // Classic races keep the generic info but drop the rank; the rule type picks the
            // panel, and Pursue or any unlisted rule adds none.
            m_NorRank.SetActive(false);
            switch (SubType)
            {
                // 距离赛
                case JalvoLiaRuleType.None:
                    m_Classical_Distance.gameObject.SetActive(true);
                    m_Classical_Distance.Init(TargetPlayer);
                    break;

                // 氮气赛
                case JalvoLiaRuleType.No2:
                    m_Classical_ShootNo2.gameObject.SetActive(true);
                    m_Classical_ShootNo2.Init(TargetPlayer);
                    break;

                // 甩尾赛
                case JalvoLiaRuleType.Drift:
                    m_Classical_Drift.gameObject.SetActive(true);
                    m_Classical_Drift.Init(TargetPlayer);
                    break;

                // 追逐战
                case JalvoLiaRuleType.Pursue:
                default:
                    break;
            }

        }

        // 兄弟比赛
        else if (MainType == JalvoLiaMainType.Team)
        {

            // Team races always use the distance panel, whatever the rule type.
            m_NorRank.SetActive(false);
            m_Classical_Distance.gameObject.SetActive(true);
            m_Classical_Distance.Init(TargetPlayer);

        }

        // 救赎模式
        else if (MainType == JalvoLiaMainType.MadMan)
        {
            // Mirrors the classic branch using the Mad_ rule values; Mad_Pursue and unlisted rules
            // add no panel.
            m_NorRank.SetActive(false);
            switch (SubType)
            {
				// 距离赛
                case JalvoLiaRuleType.Mad_Race:
                    m_Classical_Distance.gameObject.SetActive(true);
                    m_Classical_Distance.Init(TargetPlayer);
                    break;
				// 氮气赛
                case JalvoLiaRuleType.Mad_Shoot:
                    m_Classical_ShootNo2.gameObject.SetActive(true);
                    m_Classical_ShootNo2.Init(TargetPlayer);
                    break;
                // 甩尾赛
                case JalvoLiaRuleType.Mad_Drift:
                    m_Classical_Drift.gameObject.SetActive(true);
                    m_Classical_Drift.Init(TargetPlayer);
                    break;
                case JalvoLiaRuleType.Mad_Pursue:
                default:
                    break;
            }

        }

        // 黄金赛
        else if (MainType == JalvoLiaMainType.Golden)
        {
            // Gold races replace both generic objects with the gold panel.
            m_NorRank.SetActive(false);
            m_NorInfo.SetActive(false);
            m_GoldenInfo.gameObject.SetActive(true);
            m_GoldenInfo.Init(TargetPlayer);
        }
        // 挑战赛
        else if (MainType == JalvoLiaMainType.GoldenMaterial)
        {
            m_NorRank.SetActive(false);
            m_NorInfo.SetActive(false);
            // The treasure panel also gets the boss so it can track the boss's HP.
            m_Material.gameObject.SetActive(true);
            m_Material.Init(TargetPlayer, TargetBoss);
        }

        // 排位赛
        else if (MainType == JalvoLiaMainType.ChallengeDistance || MainType == JalvoLiaMainType.League)
        {
            // ChallengeDistance and League share one panel, which shows the challenge score as the
            // target distance.
            m_NorRank.SetActive(false);
            m_NorInfo.SetActive(false);
            m_Challenge_Distance.gameObject.SetActive(true);
            m_Challenge_Distance.Init(TargetPlayer, ChallengeScore);
        }
        else if (MainType == JalvoLiaMainType.ChallengeDirft)
        {
            m_NorRank.SetActive(false);
            m_NorInfo.SetActive(false);
            // Drift challenges get their own panel, with the same score shown as the drift target.
            m_Challenge_Drift.gameObject.SetActive(true);
            m_Challenge_Drift.Init(TargetPlayer, ChallengeScore);
 
        }

        // 训练模式
        // 新手引导
        else if (MainType == JalvoLiaMainType.None || MainType == JalvoLiaMainType.GreenHand)
        {
            // The boss layout is chosen only when the rule is Carrer_Pursue; for example, a
            // GreenHand race with any other rule gets the normal star layout.
            m_CarrerInfo.Init(TargetPlayer, TargetBoss, JalvoLiaRuleType.Carrer_Pursue == SubType);
            m_CarrerInfo.gameObject.SetActive(true);
            m_NorInfo.SetActive(false);
            m_NorRank.SetActive(false);
        }
        else if (MainType == JalvoLiaMainType.PVP)
        {
            // PVP and Qualifying keep the rank visible but hide the generic info.
            m_NorInfo.SetActive(false);
        }
        else if (MainType == JalvoLiaMainType.Qualifying)
        {
            m_NorInfo.SetActive(false);
        }
    }

  

}
