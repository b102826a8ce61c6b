using UnityEngine;

public partial class UIBigLeagueTopReward
{
    /// <summary>
    /// Writes the names of the league's current top three into the first three rows. A row with no
    /// player yet keeps its txt_1 label instead of a name. Called when the screen starts and again
    /// when the rank reply arrives; before the first reply there is no rank info and nothing changes.
    /// </summary>
    private void AddTop3InList()
    {
        if (rank_info == null)
        {
            return;
        }
        UIBigLeagueTopRewardItem item;
        for (int i = 0; i < 3; ++i)
        {
            if (!m_itemDic.TryGetValue(i, out item))
            {
                continue;
            }
            bool hasPlayer = i < rank_info.m_RankDataList.Count;
            item.txt_name.gameObject.SetActive(hasPlayer);
            item.txt_1.gameObject.SetActive(!hasPlayer);
            if (hasPlayer)
            {
                item.txt_name.text = rank_info.m_RankDataList[i].name;
            }
        }
    }
}
