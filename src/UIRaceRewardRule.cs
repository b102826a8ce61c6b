/*
 * Builds a scrollable table of rank-reward rows for a race from a list of RankDataInfo passed to
 * ShowUI. ShowUI stores the list and reads the competition type from its first entry; Start then
 * calls InitRankRewardInfo, which picks a layout for that type and clones one prefab row per rank
 * into the grid. Because Start runs only once, rows appear only if ShowUI has stored non-empty
 * data before Start runs. The close button sends a hide event naming this object.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using zenvodor.protocol;
using zenvodor.app.scene;

public class UIRaceRewardRule : UIBase
{
    public UILabel introLabel;
    public UIGrid uiGrid;
    public UIScrollView scrollView;
    public UIButton closeButton;
    public UnityEngine.Object itemPrefab;

    /// <summary>
    /// Parsed from the first list entry in ShowUI and used by InitRankRewardInfo to choose the
    /// layout; it keeps the enum default if the list is null or empty.
    /// </summary>
    CompetitionType competitionType;
    /// <summary>
    /// Reward data from ShowUI; the relay layout uses every entry, the other layouts only the
    /// first.
    /// </summary>
    List<RankDataInfo> ranksRwardInfo;

    private void Start()
    {
        UIEventListener.Get(closeButton.gameObject).onClick = CloseButtonOnClick;
        // Builds the rows from whatever ShowUI has stored by this point; with no data it returns
        // without adding rows.
        InitRankRewardInfo();
        introLabel.text = Localization.Get("RACE_ONLINE_WIN");
    }

    void Update()
    {

    }

    public override void ShowUI(object pSender)
    {
        ranksRwardInfo = pSender as List<RankDataInfo>;
        if (ranksRwardInfo != null&&ranksRwardInfo.Count!=0)
        {
            // Converts MainType to CompetitionType through its string form, so a name or number
            // that Enum.Parse accepts maps onto the matching enum value.
            competitionType = (CompetitionType)System.Enum.Parse(typeof(CompetitionType), ranksRwardInfo[0].MainType.ToString());
        }
        LogManager.Log("赛事类型：" + competitionType);
    }

    /// <summary>
    /// 根据赛事类型  初始化显示的信息
    /// </summary>
    private void InitRankRewardInfo()
    {
        // With no data, no rows are created and the grid is not repositioned.
        if (ranksRwardInfo == null || ranksRwardInfo.Count == 0)
        {
            return;
        }

        GameObject rankRewardItem;
        string stringColor = string.Empty;

        if (competitionType == CompetitionType.eRELAY_COMPETITION)//团队追逐赛
        {
            // Relay layout: one row per list entry, with the rank range taken from that entry's
            // RankUInt and the reward from the first RewardValue.
            for (int i = 0; i < ranksRwardInfo.Count; i++)
            {
                rankRewardItem = CreateNewItem(i);
                // One value gives a single rank, e.g. {3} becomes "3分"; two values give a range,
                // e.g. {3,5} becomes "3-5分"; any other length leaves the rank label unchanged.
                if (ranksRwardInfo[i].RankUInt.Length == 1)
                {
                    rankRewardItem.transform.FindChild("RankLabel").GetComponent<UILabel>().text = ranksRwardInfo[i].RankUInt[0] + "分";
                }
                else if (ranksRwardInfo[i].RankUInt.Length == 2)
                {
                    rankRewardItem.transform.FindChild("RankLabel").GetComponent<UILabel>().text = ranksRwardInfo[i].RankUInt[0] + "-" + ranksRwardInfo[i].RankUInt[1]+"分";
                }
                rankRewardItem.transform.FindChild("RewardLabel").GetComponent<UILabel>().text = ranksRwardInfo[i].RewardValue[0] + "";
            }
        }
        else if (competitionType == CompetitionType.eCAREER_COMPETITION)//故事赛
        {
            // Career layout: rows come from the first entry only, and RankIntro and RewardValue
            // are read by the same index, so both must be at least as long as Rank.
            for (int i = 0; i < ranksRwardInfo[0].Rank.Length; i++)
            {
                rankRewardItem = CreateNewItem(i);
                rankRewardItem.transform.FindChild("RankLabel").GetComponent<UILabel>().text = ranksRwardInfo[0].RankIntro[i];
                // Rewards of 10000 or more are divided by 10000 and rounded to two decimals, then
                // given the "万" suffix, e.g. 25000 becomes "2.5万" and 12345 becomes "1.23万";
                // smaller values are shown unchanged.
                if (ranksRwardInfo[0].RewardValue[i] >= 10000)
                {
                    rankRewardItem.transform.FindChild("RewardLabel").GetComponent<UILabel>().text = Math.Round((float)ranksRwardInfo[0].RewardValue[i] / 10000, 2) + "万";
                }
                else {
                    rankRewardItem.transform.FindChild("RewardLabel").GetComponent<UILabel>().text = ranksRwardInfo[0].RewardValue[i] + "";
                }

                // Even indices show BgSprite_1 and odd ones BgSprite_2, giving alternating row
                // backgrounds.
                if (i % 2 == 0)
                {
                    rankRewardItem.transform.FindChild("BgSprite_1").gameObject.SetActive(true);
                    rankRewardItem.transform.FindChild("BgSprite_2").gameObject.SetActive(false);
                }
                else
                {
                    rankRewardItem.transform.FindChild("BgSprite_1").gameObject.SetActive(false);
                    rankRewardItem.transform.FindChild("BgSprite_2").gameObject.SetActive(true);
                }
            }
        }
        else if (competitionType == CompetitionType.eCAR_MASTER_COMPETITION || competitionType == CompetitionType.eBIG_AWARD_COMPETITION)//中环赛或奥数大赛(有杯数)
        {
            // This layout also indexes Cup_Reward and Cup_Reward_Value by i, so those arrays must
            // be at least as long as Rank as well.
            for (int i = 0; i < ranksRwardInfo[0].Rank.Length; i++)
            {
                rankRewardItem = CreateNewItem(i);
                // Picks a color tag for ranks 1 to 4; from rank 5 on the case falls to default, so
                // the tag from rank 4 is kept.
                switch (i+1)
                {
                    case 1:
                        stringColor = "[d776f5]";
                        break;
                    case 2:
                        stringColor = "[f3bd0d]";
                        break;
                    case 3:
                        stringColor = "[53a4ff]";
                        break;
                    case 4:
                        stringColor = "[c7b280]";
                        break;

                    default:
                        break;
                }
                rankRewardItem.transform.FindChild("RankLabel").GetComponent<UILabel>().text = ranksRwardInfo[0].RankIntro[i];
                if (ranksRwardInfo[0].RewardValue[i] >= 10000)
                {
                    rankRewardItem.transform.FindChild("RewardLabel").GetComponent<UILabel>().text = Math.Round((float)ranksRwardInfo[0].RewardValue[i] / 10000, 2) + "万";
                }
                else
                {
                    rankRewardItem.transform.FindChild("RewardLabel").GetComponent<UILabel>().text = ranksRwardInfo[0].RewardValue[i] + "";
                }

                // The length check uses RankUInt while the loop runs over Rank; when it holds,
                // every row's BoxCollider is disabled.
                if (ranksRwardInfo[0].RankUInt.Length <= 7)
                {
                    rankRewardItem.transform.GetComponent<BoxCollider>().enabled = false;
                }

                if (i % 2 == 0)
                {
                    rankRewardItem.transform.FindChild("BgSprite_1").gameObject.SetActive(true);
                    rankRewardItem.transform.FindChild("BgSprite_2").gameObject.SetActive(false);
                }
                else
                {
                    rankRewardItem.transform.FindChild("BgSprite_1").gameObject.SetActive(false);
                    rankRewardItem.transform.FindChild("BgSprite_2").gameObject.SetActive(true);
                }

                // A nonzero Cup_Reward is used as the name of a child to show, e.g. 2 activates
                // child "2", and the cup label shows the matching Cup_Reward_Value; a zero hides
                // the cup label.
                if (ranksRwardInfo[0].Cup_Reward[i] != 0)
                {
                    rankRewardItem.transform.FindChild(ranksRwardInfo[0].Cup_Reward[i].ToString()).gameObject.SetActive(true);
                    rankRewardItem.transform.FindChild("CupLabel").GetComponent<UILabel>().text = ranksRwardInfo[0].Cup_Reward_Value[i].ToString();
                }
                else
                {
                    rankRewardItem.transform.FindChild("CupLabel").gameObject.SetActive(false);
                }

            }
        }
        // Lays out all rows added above in a single pass.
        uiGrid.Reposition();
    }


    void CloseButtonOnClick(object arg)
    {
        LogManager.Log("关闭界面！");
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, this.name);
    }


    /// <summary>
    /// Clones the prefab under the grid on the grid's layer, resets local position and scale, and
    /// names it by its index; it returns null when no prefab is assigned.
    /// </summary>
    GameObject CreateNewItem(int itemID)
    {
        if (itemPrefab == null)
        {
            Debug.LogError("Waring:NO Item Prefab!");
            return null;
        }
        GameObject newItem = (GameObject)Instantiate(itemPrefab);

        newItem.transform.parent = uiGrid.transform;
        NGUITools.SetLayer(newItem, uiGrid.gameObject.layer);
        newItem.transform.localPosition = new Vector3(0, 0, 0);
        newItem.transform.localScale = new Vector3(1, 1, 1);
        newItem.name = itemID.ToString();

        return newItem;
    }
}
