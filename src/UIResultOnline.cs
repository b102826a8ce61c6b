/*
 * Shows an online race result as a ranked list and leads to rewards, a car purchase or the next
 * race. ShowUI stores the UIResultPVPInfo and sizes the background; cells come from
 * CellGameObject, at most four, each flipping in m_Delay seconds after the previous one. When the
 * last cell's tween ends, OnAllItemShow highlights the player's cell, builds the reward list and
 * shows the reward button, with a buy-car button beside it when the player was not first and has a
 * best unlocked car. The enter-scene reply then opens the buy-car screen or race mode selection,
 * depending on needBuyCar.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using zenvodor.app.scene;

public class UIResultOnline : UIBase {
    public YWScrollView m_YWScrollView;
    public UIGrid m_Grid;
    public GameObject m_CellItem;
    public UIButton m_GetRewardButton;
    public UILabel m_RewardLabel;
    public GameObject m_BuyCar;
    public UILabel m_BuyCarLabel;

    public UISprite m_bgSp;

    public UILabel m_GetRewardButtonLabel {
        get {
            UILabel vLabel = GameObjectTool.FindClosestComponentBranchDown<UILabel>(m_GetRewardButton.gameObject);
            return vLabel;
        }
    }

    public UIResultPVPInfo m_Info;
    /// <summary>
    /// Falls back to 2 when no result info is set.
    /// </summary>
    private int _GetPlayerRank() {
        if (m_Info == null) {
            return 2;
        }

        return m_Info.m_CarPlayerRank;
    }

    public List<StructResult_Car_AI> m_RankItemInfoList;

    /// <summary>
    /// Player's 1-based place, or 0 when the player's cost time is 0 or the player's cell was never
    /// built; set in CellGameObject and read when rewards are built.
    /// </summary>
    int self_rank = 0;

    public uint GetPlayerGoldCount() {
        if (m_Info == null) {
            // Fallback amount used when no result info is set.
            return 1000;
        }

        return m_Info.resultInfo.m_GoldCount;
    }

    public float m_Delay = 0.3f;//每个cell出现的时间间隔

    /// <summary>
    /// Caps the list at four cells: six entries give 4, three give 3.
    /// </summary>
    public int m_CellCount {
        get {
            if (m_RankItemInfoList.Count >= 4) {

                return 4;
            }
            return m_RankItemInfoList.Count;
        }
    }

    /// <summary>
    /// Subtypes 0 and 2 and any unknown subtype share main type 1; needs m_Info to be set.
    /// </summary>
    public uint MainType {
        get {
            switch (m_Info.resultInfo.m_SubType) {
                case 0:
                    return 1;
                case 1:
                    return 2;
                case 2:
                    return 1;
                case 3:
                    return 3;
                case 4:
                    return 4;
                default:
                    return 1;
            }
        }

    }

    /// <summary>
    /// Reward list filled by initRewardList and read by the reward button, whose count decides
    /// between a transfer request and the reward screen.
    /// </summary>
    List<RewardElemInfo> list = new List<RewardElemInfo>();
    void Awake() {
        m_GetRewardButton.gameObject.SetActive(false);
        m_BuyCar.SetActive(false);
    }

    void Start() {
        m_YWScrollView.m_Delegate = this;
        m_BuyCarLabel.text = Localization.Get("RACE_RESULT_8");
        m_RewardLabel.text = Localization.Get("RACE_RESULT_1");
    }

    public override void ShowUI(object pSender) {
        base.ShowUI(pSender);
        LogManager.Log("ShowUI:" + pSender);

        if (pSender is UIResultPVPInfo) {
            m_Info = pSender as UIResultPVPInfo;
            m_RankItemInfoList = m_Info.resultInfo.m_AIInfo;
            LogManager.Log("m_RankItemInfoList:" + m_RankItemInfoList);
            // 200 per entry plus 10, counted over all entries rather than the four shown: four
            // entries give 810.
            m_bgSp.height = 200 * m_RankItemInfoList.Count + 10;
        }
        SoundManager.Singleton().m_SoundEffect.Play("FinishGame");
    }

    private GameObject CellGameObject(GameObject vObj, int vIndex) {
        GameObject vGameObj = MonoBehaviour.Instantiate(m_CellItem) as GameObject;
        UIResultOnline_RankItem vItem = vGameObj.GetComponent<UIResultOnline_RankItem>();
        if (vItem != null) {
            bool vIsMySelf;
            StructResult_Car_AI vInfo = m_RankItemInfoList[vIndex];
            vIsMySelf = DataUserManager.Singleton().GetUserInfo().IsMySelf(vInfo.m_UserId);

            vItem.SetRank(vIndex + 1);

            if (vIsMySelf) {
                vItem.SetPlayerPortrait(DataUserManager.Singleton().GetUserInfo().pic_id);
            }
            else {
                vItem.SetPlayerPortrait(vInfo.m_picId);
            }

            vItem.SetPlayerName(UIResultRankAnimationHelper.PlayerNameColorPrefix(vIsMySelf) + vInfo.Name);
            // A cost time of 0 counts as not finished: the score shows a fixed text, the rank is
            // hidden and, for the player, self_rank becomes 0.
            bool valid = vInfo.m_CostTime > 0;
            if (vIsMySelf) {
                vItem.SetIsMySelf();
                if (valid) {
                    self_rank = vIndex + 1;
                }
                else {
                    self_rank = 0;
                }
            }

            // Milliseconds become seconds rounded to two places: 65432 gives 65.43, followed by
            // the localized time unit.
            string showStr = !valid ? Localization.Get("RACE_RESULT_6") : ((float)(decimal.Round((decimal)(vInfo.m_CostTime / 1000f), 2))).ToString() + Localization.Get(CompetitionType.TIME.ToString());
            vItem.SetPlayerScore(UIResultRankAnimationHelper.ScoreColorPrefix(vIsMySelf) + showStr);
            if (!valid) {
                vItem.SetVisibleRank(false);
            }

            TweenRotation vTween = vItem.m_TweenRotation;
            if (vTween != null) {
                // Each flip waits vIndex * m_Delay, so the fourth cell waits 0.9 seconds at the
                // default 0.3.
                vTween.delay = vIndex * m_Delay;
            }

            // Only the last shown cell hooks OnAllItemShow, so the follow-up runs once, after the
            // final flip.
            if (vIndex == m_CellCount - 1) {
                m_Grid.repositionNow = true; // 刷新 Grid，否则，屏幕外的玩家动画不会播放。
                EventDelegate.Set(vTween.onFinished, OnAllItemShow);
            }
        }
        return vGameObj;
    }

    private int CellCount() {
        return m_CellCount;
    }

    void OnAllItemShow() {
        // Children with OnHandleLightUpMe react; only the cell marked as the player's turns on its
        // highlight, and children without it raise no error.
        this.BroadcastMessage("OnHandleLightUpMe", SendMessageOptions.DontRequireReceiver);

        initRewardList();
        // Not first covers unfinished players too, since self_rank is then 0; with the buy-car
        // button shown, the reward button moves left to make room.
        if (self_rank != 1 && DataUserManager.Singleton().GetUserInstance().GetBestUnlockedCar() != null) {
            m_BuyCar.SetActive(true);
            m_GetRewardButton.transform.localPosition = new Vector3(-300, 122, 0);
        }
        else {
            m_BuyCar.SetActive(false);
            m_GetRewardButton.transform.localPosition = new Vector3(0, 122, 0);
        }

        m_GetRewardButton.gameObject.SetActive(true);
    }

    void initRewardList() {
        RewardElemInfo addInfo;
        PVPRewardConfigInfo vPvpConfig = null;
        // The car's Quality picks the config tier: main type 4 uses Quality - 2, others (Quality +
        // 1) / 2 cast to uint, so Quality 3 and 4 both give tier 2.
        if (MainType == 4) {
            vPvpConfig = DataConfigPVPReward.Singleton().getPvpRewardInfo(MainType, (uint)(m_Info.carPlayerInfo.mParameter.m_Info.Quality - 2));
        }
        else {
            vPvpConfig = DataConfigPVPReward.Singleton().getPvpRewardInfo(MainType, (uint)((m_Info.carPlayerInfo.mParameter.m_Info.Quality + 1) / 2));
        }

        if (vPvpConfig != null) {
            // Placing rewards exist only for places 1 to 4; self_rank 0 adds none.
            if (self_rank == 1) {
                list.AddRange(vPvpConfig.m_No1Rewards);
            }
            else if (self_rank == 2) {
                list.AddRange(vPvpConfig.m_No2Rewards);
            }
            else if (self_rank == 3) {
                list.AddRange(vPvpConfig.m_No3Rewards);
            }
            else if (self_rank == 4) {
                list.AddRange(vPvpConfig.m_No4Rewards);
            }
        }

        // Gold, honour, first-win and streak rewards are all considered only when gold or honour
        // is positive.
        if (m_Info.resultInfo.m_GoldCount > 0 || m_Info.resultInfo.m_Honor > 0) {
            if (m_Info.resultInfo.m_GoldCount > 0) {
                addInfo = new RewardElemInfo();
                addInfo.type = RewardType.ATTR;
                addInfo.value = m_Info.resultInfo.m_GoldCount;
                addInfo.id = 4;
                list.Add(addInfo);
            }

            if (m_Info.resultInfo.m_Honor > 0) {
                addInfo = new RewardElemInfo();
                addInfo.type = RewardType.ATTR;
                addInfo.value = m_Info.resultInfo.m_Honor;
                addInfo.id = 57;
                list.Add(addInfo);
            }

            // dealList runs before first-win or streak rewards are appended, so those entries are
            // added after its processing.
            list = ResultClassicHelper.dealList(list);

            // A first win takes precedence; otherwise streak rewards for the reported streak are
            // added only when that count differs from the user's stored pvpWinStreakTimes.
            if (m_Info.isFirstWin && vPvpConfig != null) {
                list.AddRange(vPvpConfig.m_firstWinRewards);
            }
            else if (vPvpConfig != null && vPvpConfig.GetRewardListWithWinTimes(m_Info.pvp_win_streak_times).Count > 0
                && m_Info.pvp_win_streak_times != DataUserManager.Singleton().GetUserInfo().pvpWinStreakTimes) {
                list.AddRange(vPvpConfig.GetRewardListWithWinTimes(m_Info.pvp_win_streak_times));
            }


        }

        // An empty list labels the button with a different text, matching the transfer path taken
        // on click.
        if (list.Count < 1) {
            m_GetRewardButtonLabel.text = Localization.Get("UIResultRank_6");
        }
        else {
            m_GetRewardButtonLabel.text = Localization.Get("RACE_RESULT_46");
        }
    }

    public void OnClickBuyCar() {
        // Read by OnHandleEnterScene to open the buy-car screen instead of the next race.
        needBuyCar = true;
        zenvodor.protocol.c2ss.ReqTransfer vProtocal = new zenvodor.protocol.c2ss.ReqTransfer();

        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_TRANSFER, vProtocal);
    }

    public void OnGetRewardButtonClicked() {
        LogManager.Log("OnGetRewardButtonClicked:");
        if (list.Count <= 0) {
            zenvodor.protocol.c2ss.ReqTransfer vProtocal = new zenvodor.protocol.c2ss.ReqTransfer();

            SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_TRANSFER, vProtocal);
            return;
        }

        ShowUIInfo vShowInfo = new ShowUIInfo();
        vShowInfo.UIName = "UIResultCareerReward";
        UIResultRewardInfo tempInfo = new UIResultRewardInfo();
        tempInfo.m_rewardInfoList = list;
        tempInfo.m_RaceType = m_Info.resultInfo.m_MainType;
        tempInfo.m_IsPVP = true;
        vShowInfo.pSender = tempInfo;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, vShowInfo);
    }

    void OnEnable() {
        RegistEvent(GameEvent.WebEvent.EVENT_WEB_RELOGIN_FINISH, OnHandleWebReloginFinish);
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE, OnHandleEnterScene);
    }

    void OnDisable() {
        UnRegistEvent(GameEvent.WebEvent.EVENT_WEB_RELOGIN_FINISH, OnHandleWebReloginFinish);
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE, OnHandleEnterScene);
    }

    object OnHandleWebReloginFinish(object arg) {
        // A finished relogin closes this screen by its GameObject name.
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, gameObject.name);
        return null;
    }

    bool needBuyCar = false;
    object OnHandleEnterScene(object arg) {
        if (NetReLoginFlow.Singleton().GetIsRelogin()) {
            return null;
        }

        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, gameObject.name);
        DataLevelSendInfo vDataSendInfo = new DataLevelSendInfo();
        vDataSendInfo.ID = 1000;
        vDataSendInfo.MainType = 13;
        vDataSendInfo.SubType = 0;
        vDataSendInfo.MapPrefab = "Scene_0_1";
        // Opens the main interface first, then the buy-car screen for the type of the best
        // unlocked car.
        if (needBuyCar) {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIMainInterface");
            ShowUIInfo temp = new ShowUIInfo();
            temp.UIName = "UIBuyCarInterface";
            temp.pSender = DataUserManager.Singleton().GetUserInstance().GetBestUnlockedCar().TypeId;
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, temp);
        }
        else {
            // Without a purchase request, level 1000 is started and race mode selection is shown.
            SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL, vDataSendInfo);
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIOnlineRaceModelSelection");
        }
        return null;
    }
}
