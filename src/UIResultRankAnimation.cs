using UnityEngine;
using System.Collections.Generic;
using zenvodor.app.scene;
using static zenvodor.protocol.c2ss;

/// <summary>
/// Last result screen of a ranked race ("UIResultRankAnimation_B"): the rank list after the race with
/// the player's row lit, the player's old and new place, and the way back: continue returns to the
/// main scene, race again (only when the info carries a race) to the mode's start screen.
/// </summary>
public class UIResultRankAnimation : UIBase
{
    public UILabel m_RankLabel;
    public UIGrid m_Grid;
    public GameObject m_ItemPrefab;
    public GameObject m_ContinueBtn;
    public UILabel m_ContinueBtnLabel;
    public GameObject m_AgainBtn;
    public UILabel m_AgainBtnLabel;

    private UIResultRankAnimationInfo m_Info;
    private bool m_IsRaceAgain;
    private List<UIResultRight1stItem> m_Rows = new List<UIResultRight1stItem>();

    void Awake()
    {
        UIEventListener.Get(m_ContinueBtn).onClick = OnClickContinue;
        UIEventListener.Get(m_AgainBtn).onClick = OnClickRaceAgain;
    }

    protected virtual void OnEnable()
    {
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE, OnHandleEnterScene);
        RegistEvent(GameEvent.EventFriend.EVENT_PLAYER_UPDATE, OnHandlePlayerUpdate);
    }

    protected virtual void OnDisable()
    {
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE, OnHandleEnterScene);
        UnRegistEvent(GameEvent.EventFriend.EVENT_PLAYER_UPDATE, OnHandlePlayerUpdate);
    }

    public override void ShowUI(object pSender)
    {
        base.ShowUI(pSender);
        m_Info = pSender as UIResultRankAnimationInfo;
        if (m_Info == null)
        {
            Debug.LogError("m_Info == null, pSender:" + pSender);
            return;
        }
        m_IsRaceAgain = false;
        m_ContinueBtnLabel.text = Localization.Get("RACE_RESULT_18");
        m_AgainBtnLabel.text = Localization.Get("UIResultRank_2");
        m_AgainBtn.SetActive(m_Info.m_RaceInfo != null);

        uint myID = DataUserManager.Singleton().GetUserInfo().ID;
        int newIndex = -1;
        m_ItemPrefab.SetActive(false);
        List<RankItemInfo> list = m_Info.m_NewList ?? new List<RankItemInfo>();
        m_Rows.Clear();
        for (int i = 0; i < list.Count; i++)
        {
            GameObject item = (GameObject)Object.Instantiate(m_ItemPrefab);
            item.transform.parent = m_Grid.transform;
            NGUITools.SetLayer(item, m_Grid.gameObject.layer);
            item.transform.localPosition = Vector3.zero;
            item.transform.localScale = Vector3.one;
            item.SetActive(true);
            m_Rows.Add(item.GetComponent<UIResultRight1stItem>());
            ShowRow(i);
            if (list[i].char_idx == myID)
            {
                newIndex = i;
                m_Rows[i].ShowLightUpAni();
            }
        }
        m_Grid.Reposition();

        string oldPlace = m_Info.m_CanNotFind ? "-" : (m_Info.m_OldIndex + 1).ToString();
        string newPlace = newIndex < 0 ? "-" : (newIndex + 1).ToString();
        m_RankLabel.text = string.Format(Localization.Get("UIResultRank_1"), oldPlace, newPlace);
        SoundManager.Singleton().m_SoundEffect.Play("UIWindowOpen");
    }

    /// <summary>
    /// A row's place, player name (asked of the server when not known yet) and score.
    /// </summary>
    private void ShowRow(int i)
    {
        RankItemInfo info = m_Info.m_NewList[i];
        m_Rows[i].m_DescriptionLabel.text = (i + 1) + ". " + info.GetPlayerName();
        m_Rows[i].m_ValueLabel.text = info.score.ToString();
        m_Rows[i].InitWith(info.char_idx);
    }

    /// <summary>
    /// A name that comes in after the list was shown fills its row.
    /// </summary>
    private object OnHandlePlayerUpdate(object pSender)
    {
        playerGlobalData data = pSender as playerGlobalData;
        for (int i = 0; data != null && i < m_Rows.Count; i++)
        {
            if (m_Info.m_NewList[i].char_idx == data.char_id)
            {
                ShowRow(i);
            }
        }
        return null;
    }

    private void OnClickContinue(GameObject vObj)
    {
        m_IsRaceAgain = false;
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_TRANSFER, new ReqTransfer());
    }

    private void OnClickRaceAgain(GameObject vObj)
    {
        m_IsRaceAgain = true;
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_TRANSFER, new ReqTransfer());
    }

    /// <summary>
    /// Loads the main scene (a result screen still open under this one may have loaded it first);
    /// for race again the mode's start screen opens over it.
    /// </summary>
    private object OnHandleEnterScene(object pSender)
    {
        if (NetReLoginFlow.Singleton().GetIsRelogin())
        {
            return null;
        }
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, name);

        DataLevelSendInfo data = new DataLevelSendInfo();
        data.ID = 1000;
        data.MainType = 13;
        data.SubType = 0;
        data.MapPrefab = "Scene_0_1";
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL, data);
        if (m_IsRaceAgain)
        {
            ShowUIInfo showInfo = new ShowUIInfo();
            switch (m_Info.m_RaceInfo.competitionType)
            {
                case CompetitionType.eCAR_MASTER_COMPETITION:
                    showInfo.UIName = "UIOwnersRacingStartInterface";
                    showInfo.pSender = m_Info.m_CarId;
                    break;
                case CompetitionType.eWORLD_COMPETITION:
                    showInfo.UIName = "UIWorldMatch";
                    break;
                case CompetitionType.eBIG_AWARD_COMPETITION:
                    // The start screen reads the level index as carQuality, as the grand prix result sends it.
                    RaceInfo raceInfo = new RaceInfo();
                    raceInfo.selectedCarIDs.AddRange(m_Info.m_RaceInfo.selectedCarIDs);
                    raceInfo.carQuality = m_Info.m_RaceInfo.param;
                    showInfo.UIName = "UIBigRewardRacingStartInterface";
                    showInfo.pSender = raceInfo;
                    break;
                case CompetitionType.eBIG_LEAGUE:
                    showInfo.UIName = "UIBigLeague";
                    break;
                default:
                    showInfo.UIName = "UIMainInterface";
                    break;
            }
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showInfo);
        }
        return null;
    }
}
