using UnityEngine;
using System.Text;
using zenvodor.app.scene;

/// <summary>
/// The sponsor challenge's ranks, opened from the main interface's race button while DataSet's
/// Lanbetec/LanbetecActivityOpen is 1: the distance ranking (rank type 0) and the time ranking (1)
/// that DataUserInstance asks the server for (ReqLanbetecTopRank) and keeps under
/// eDISTANCE_COMPETITION; a line per place and the player's own place.
/// </summary>
public class UILanbetecRankInterface : UIBase
{
    public UILabel m_RankLabel;
    public UILabel m_SelfLabel;

    private uint m_RankType;
    private LevelRankInfo m_ShownRank;

    void OnEnable()
    {
        RegistEvent(GameEvent.EventFriend.EVENT_PLAYER_UPDATE, OnPlayerUpdate);
        ShowRank(0);
    }

    void OnDisable()
    {
        UnRegistEvent(GameEvent.EventFriend.EVENT_PLAYER_UPDATE, OnPlayerUpdate);
    }

    /// <summary>
    /// A player's name asked for by ShowList has come: the list is drawn again.
    /// </summary>
    private object OnPlayerUpdate(object pSender)
    {
        m_ShownRank = null;
        return null;
    }

    void Update()
    {
        LevelRankInfo rank = DataUserManager.Singleton().GetUserInstance().GetRankInfo(m_RankType, CompetitionType.eDISTANCE_COMPETITION);
        if (rank != null && rank != m_ShownRank)
        {
            m_ShownRank = rank;
            ShowList(rank);
        }
    }

    /// <summary>
    /// Shows the kept list of the rank type, asking the server again when it is old or missing.
    /// </summary>
    private void ShowRank(uint rankType)
    {
        m_RankType = rankType;
        m_ShownRank = null;
        m_RankLabel.text = string.Empty;
        m_SelfLabel.text = string.Empty;
        DataUserManager.Singleton().GetUserInstance().GetRankInfo(rankType, CompetitionType.eDISTANCE_COMPETITION, true);
    }

    private void ShowList(LevelRankInfo rank)
    {
        StringBuilder lines = new StringBuilder();
        for (int i = 0; i < rank.m_RankDataList.Count; i++)
        {
            RankItemInfo item = rank.m_RankDataList[i];
            lines.Append(item.ranking).Append(". ").Append(item.GetPlayerName()).Append(' ').Append(item.score);
            if (m_RankType == 1)
            {
                lines.Append(' ').Append(item.param);
            }
            lines.Append('\n');
        }
        m_RankLabel.text = lines.ToString();
        m_SelfLabel.text = rank.selfIndex > 0 ? rank.selfIndex.ToString() : "未上榜";
    }

    public void OnClickDistanceRank()
    {
        ShowRank(0);
    }

    public void OnClickTimeRank()
    {
        ShowRank(1);
    }

    public void OnClickReturn()
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, transform.name);
    }
}
