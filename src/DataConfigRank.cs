/*
 * Loads rank and reward rows and looks rewards up by score or by finishing rank. Each RankDataInfo
 * parses one configuration element into parallel arrays, where entry i of RankUInt, Rank and
 * RewardValue describe the same bracket. DataConfigRank is a lazily created component on the
 * UserDataConfigInfo object. An OnReadNode overload fills its list, and GetTargetRank and
 * GetTargetRanks select rows by MainType and ExType. The reward methods then read the selected
 * rank values as exact matches, as inclusive ranges or as ascending upper bounds, and return 0
 * when nothing fits.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using zenvodor.app.scene;
public class RankDataInfo
{
    public uint MainType;
    public uint ExType;

    /// <summary>
    /// Rank holds the decimal strings of these same values and has the same length, so an index
    /// into either array lines up with RewardValue.
    /// </summary>
    public uint[] RankUInt;
    public string[] Rank;

    public uint[] RewardType;
    public uint[] RewardValue;

    public string[] RankIntro;

    public uint[] Cup_Reward;
    public uint[] Cup_Reward_Value;
    public RankDataInfo(XmlElement xe)
    {
		if (xe == null)
		{
			return;
		}
        // XmlConvert rejects a missing or empty attribute, so MainType and ExType must be present
        // on every element.
        this.MainType = XmlConvert.ToUInt32(xe.GetAttribute("MainType"));
        this.ExType = XmlConvert.ToUInt32(xe.GetAttribute("ExType"));
        this.RankUInt = GetTargetIntData(xe.GetAttribute("Rank"));
        this.Rank = new string[RankUInt.Length];
        for (int i = 0; i < Rank.Length; i++)
        {
            Rank[i] = RankUInt[i].ToString();
        }
        this.RewardType = GetTargetIntData(xe.GetAttribute("RewardType"));
        this.RewardValue = GetTargetIntData(xe.GetAttribute("RewardValue"));

        this.RankIntro = OtherTool.SplitToString(xe.GetAttribute("RankIntro"), '|');

        this.Cup_Reward = OtherTool.SplitToUInt(xe.GetAttribute("Cup_Reward"), ',');
        this.Cup_Reward_Value = OtherTool.SplitToUInt(xe.GetAttribute("Cup_Reward_Value"), ',');
    }

    public RankDataInfo(XmlTextLoader xe = null)
    {

        if (xe == null)
        {
            return;
        }

        this.MainType = uint.Parse(xe.GetAttribute("MainType"));
        this.ExType = uint.Parse(xe.GetAttribute("ExType"));
        this.RankUInt = GetTargetIntData(xe.GetAttribute("Rank"));
        this.Rank = new string[RankUInt.Length];
        for (int i = 0; i < Rank.Length; i++)
        {
            Rank[i] = RankUInt[i].ToString();
        }
        this.RewardType = GetTargetIntData(xe.GetAttribute("RewardType"));
        this.RewardValue = GetTargetIntData(xe.GetAttribute("RewardValue"));

        this.RankIntro = OtherTool.SplitToString(xe.GetAttribute("RankIntro"), '|');

        this.Cup_Reward = OtherTool.SplitToUInt(xe.GetAttribute("Cup_Reward"), ',');
        this.Cup_Reward_Value = OtherTool.SplitToUInt(xe.GetAttribute("Cup_Reward_Value"), ',');

    }

    /// <summary>
    /// Reads RankUInt as ascending upper bounds, with 0 as the bound before index 0, and returns
    /// the first i where previous &lt; vRank &lt;= RankUInt[i]. With {1,3,10}: 1 gives 0, 2 gives 1
    /// and 7 gives 2, while 15, 0 or a negative value fall through to the last index, 2.
    /// </summary>
    public int IndexByRankValue(int vRank)
    {
        int preIndex = 0;
        uint preValue = 0;
        for (int i = 0; i < RankUInt.Length; i++)
        {
            preIndex = i - 1;
            if (preIndex < 0)
            {
                preValue = 0;
            }
            else
            {
                preValue = RankUInt[preIndex];
            }
            if (preValue < vRank && vRank <= RankUInt[i])
            {
                return i;
            }
        }
        return RankUInt.Length - 1;
    }
    /// <summary>
    /// Splits on commas and converts each piece. An empty string, or an empty piece as in "1,,3",
    /// makes Convert throw.
    /// </summary>
    private uint[] GetTargetIntData(string temp)
    {
        List<uint> targetArry = new List<uint>();
        string[] reData = temp.Split(',');
        for (int i = 0; i < reData.Length; i++)
        {
            targetArry.Add(System.Convert.ToUInt32(reData[i]));
        }
        return targetArry.ToArray();
    }
    private string[] GetStringData(string temp)
    {
        string[] reData = temp.Split(',');
        return reData;
    }
}
public class DataConfigRank : DataConfigBase
{
    private static DataConfigRank m_Instance;


    private List<RankDataInfo> dicInfo = new List<RankDataInfo>();
    public DataConfigRank()
    {
    }
    public static DataConfigRank Singleton()
    {
        if (m_Instance == null)
            m_Instance = GameObject.Find("UserDataConfigInfo").AddComponent<DataConfigRank>();

        return m_Instance;
    }
    /// <summary>
    /// Clears first, so reloading from a document replaces the rows; the XmlTextLoader overload
    /// below appends instead.
    /// </summary>
    public override void OnReadNode(XmlDocument xmlDoc)
    {
        XmlNodeList nodeList = xmlDoc.SelectSingleNode("Rank").ChildNodes;
        dicInfo.Clear();
        foreach (XmlElement item in nodeList)
        {
            RankDataInfo info = new RankDataInfo(item);
            dicInfo.Add(info);
        }
    }

    public override void OnReadNode(XmlTextLoader reader)
    {
        while (reader.Read())
        {
            if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "line")
            {
                RankDataInfo info = new RankDataInfo(reader);
                dicInfo.Add(info);
            }
        }

    }

    /// <summary>
    /// Returns the first matching row in load order, or null when none matches.
    /// </summary>
    public RankDataInfo GetTargetRank(CompetitionType mainType, uint exType)
    {
        RankDataInfo info = dicInfo.Find(delegate(RankDataInfo p)
        {
            return p.MainType == (uint)mainType && p.ExType == exType;
        });
        return info;
    }
    public List<RankDataInfo> GetTargetRanks(CompetitionType mainType, uint exType)
    {
        List<RankDataInfo> infos = new List<RankDataInfo>();
        foreach (RankDataInfo item in dicInfo)
        {
            if (item.MainType == (uint)mainType && item.ExType == exType)
            {
                infos.Add(item);
            }
        }

        return infos;
    }
    /// <summary>
    /// 获取目标类型分值的奖励
    /// </summary>
    public uint GetRewardByScore(CompetitionType mainType, uint exType, uint score)
    {
        // A row with one rank value matches only that exact score, and a row with two values
        // matches the inclusive range between them; rows with more values never match here. The
        // first matching row's first reward is returned. With rows {5} and {6,10}, score 8 returns
        // the second row's reward and score 11 returns 0.
        List<RankDataInfo> infos = GetTargetRanks(mainType, exType);
        if (infos == null || infos.Count == 0)
        {
            return 0;
        }
        for (int i = 0; i < infos.Count; i++)
        {
            if (infos[i].Rank.Length == 1)
            {
                if (score == infos[i].RankUInt[0])
                {
                    return infos[i].RewardValue[0];
                }
            }
            if (infos[i].RankUInt.Length == 2)
            {
                if (score >= infos[i].RankUInt[0] && score <= infos[i].RankUInt[1])
                {
                    return infos[i].RewardValue[0];
                }
            }
        }

        return 0;


    }
    
    /// <summary>
    /// 获取目标分值的下阶段的奖励
    /// </summary>
    public uint GetNextRewardByScore(CompetitionType mainType, uint exType, uint score, out uint nextScore)
    {
        // Finds the matching row the same way as GetRewardByScore, then answers with the row
        // before it in load order.
        List<RankDataInfo> infos = GetTargetRanks(mainType, exType);
        if (infos == null || infos.Count == 0)
        {
            nextScore = 0;
            return 0;
        }
        int index = 0;
        for (; index < infos.Count; index++)
        {
            if (infos[index].Rank.Length == 1)
            {
                if (score == infos[index].RankUInt[0])
                {
                    break;
                }
            }
            if (infos[index].RankUInt.Length == 2)
            {
                if (score >= infos[index].RankUInt[0] && score <= infos[index].RankUInt[1])
                {
                    break;
                }
            }
        }
        // Steps back one row unless already at row 0. When nothing matched, index equals Count and
        // lands on the last row. With rows {200,299}, {100,199}, {0,99}, score 150 matches row 1,
        // so nextScore is 200 with row 0's reward; score 250 stays on row 0.
        index = index == 0 ? index : index - 1;
        nextScore = infos[index].RankUInt[0];
        return infos[index].RewardValue[0];
    }

    /// <summary>
    /// 获取目标类型名次的奖励
    /// </summary>
    public uint GetRankReward(CompetitionType mainType, uint exType, uint rank)
    {
        // Uses only the first matching row, and rank 0 always yields 0.
        RankDataInfo info = GetTargetRank(mainType, exType);
        if (info == null || rank == 0)
        {
            return 0;
        }
        for (int j = 0; j < info.RankUInt.Length; j++)
        {
            // At the last index of a row with two or more values, any rank above the
            // second-to-last value gets the last reward, so the last entry is open-ended; every
            // other rank needs an exact match. With {1,2,3,10}, rank 2 gives RewardValue[1], while
            // 5 and 50 both give RewardValue[3].
            if (j == info.RankUInt.Length - 1 && j != 0)
            {
                if (rank > info.RankUInt[info.RankUInt.Length - 2])
                {
                    return info.RewardValue[info.RankUInt.Length - 1];
                }
            }
            if (rank == info.RankUInt[j])
            {
                return info.RewardValue[j];
            }
        }

        return 0;
    }
    /// <summary>
    /// 获取目标类型名次的奖励
    /// </summary>
    public uint GetRewardByRank(CompetitionType mainType, uint exType, uint rank)
    {
        RankDataInfo info = GetTargetRank(mainType, exType);
        if (info == null || rank == 0)
        {
            return 0;
        }

        // Reads Rank as ascending upper bounds and returns the reward of the first bound not below
        // rank. With {1,3,10}, rank 2 gives RewardValue[1] and rank 11 gives 0.
        for (int i = 0; i < info.Rank.Length; i++)
        {
            if (rank <= int.Parse(info.Rank[i]))
            {
                return info.RewardValue[i];
            }

        }
        return 0;


    }

    public override void Purge()
    {
        dicInfo.Clear();
    }


}
