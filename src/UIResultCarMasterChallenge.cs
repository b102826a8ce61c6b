/*
 * Shows a car master challenge result: the run time rounded to three decimals and a won or failed
 * title and rank line. ShowUI stores the GoldenResult_info, plays a sound and schedules
 * OnCallbackShowMainAniOver 0.1 s later. Start also calls that method, which does nothing while
 * m_Info is null. After a further 0.2 s, a mask click sends a ReqTransfer. The enter-scene reply,
 * outside a relogin, returns to the home level with a queued request to show the car challenge
 * racing interface.
 */
using ProtoBuf;
using System.Collections.Generic;
using zenvodor.protocol;
using static zenvodor.protocol.c2ss;
using UnityEngine;

public class UIResultCarMasterChallenge : UIBase
{
    public UILabel m_title_label;

    public UILabel m_tip_label;

    public UILabel m_distance_label;

    public UILabel m_rank_label;

    private GoldenResult_info m_Info;

    private LevelDataInfo m_CurrentLevelInfo;

    private bool canClickNext;
    void Awake()
    {
        // Runs before this object's Start, so the gate is closed and the distance label is empty
        // before any fill.
        canClickNext = false;
        m_distance_label.text = string.Empty;
    }

    void Start()
    {
        m_tip_label.text = Localization.Get("RACE_RESULT_52");

        // If ShowUI already stored data, the labels are filled here and then again with the same
        // values by ShowUI's delayed call.
        OnCallbackShowMainAniOver();
    }
    protected virtual void OnEnable()
    {
        this.RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE, OnHandleEnterScene);
    }

    protected virtual void OnDisable()
    {
        this.UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE, OnHandleEnterScene);
    }

    private object OnHandleEnterScene(object pSender)
    {
        LogManager.Log("OnHandleEnterScene1:" + pSender);
        if (NetReLoginFlow.Singleton().GetIsRelogin())
            return null;
        LogManager.Log("OnHandleEnterScene2:" + pSender);
        this.SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, this.name);
        // The racing interface is added to the level data's mCacheShowUIInfo instead of being
        // shown by event.
        ShowUIInfo mShowUiInfo = new ShowUIInfo();
        mShowUiInfo.UIName = "UICarChallengeRacingInterface";
        // For a failed challenge, the interface gets the challenge name and the level ID as a
        // string; for example, a level ID of 42 gives [cur_name, "42"]. Otherwise pSender stays
        // unset.
        if (m_Info.m_repResult.carMasterChallengeResult != null && m_Info.m_repResult.carMasterChallengeResult.is_success == 0)
        {
            List<string> names = new List<string>();
            names.Add(m_Info.m_repResult.carMasterChallengeResult.cur_name);
            names.Add(m_Info.resultInfo.m_ID.ToString());
            mShowUiInfo.pSender = names;
        }
        DataLevelSendInfo infoMainMenu = new DataLevelSendInfo();
        infoMainMenu.ID = 1000;
        infoMainMenu.MainType = (uint)GameModeType.GAME_MODEL_TYPE_HOME;
        infoMainMenu.SubType = 0;
        infoMainMenu.MapPrefab = "Scene_0_1";
        infoMainMenu.mCacheShowUIInfo.Add(mShowUiInfo);
        this.SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL, infoMainMenu);
        return null;
    }
    
    public override void ShowUI(object pSender)
    {
        base.ShowUI(pSender);
        m_Info = pSender as GoldenResult_info;
        if (m_Info == null)
        {
            Debug.LogError("m_Info == null, pSender:" + pSender);
            return;
        }
        if (m_Info.resultInfo == null)
        {
            Debug.LogError("m_Info.resultInfo == null, pSender:" + pSender);
            return;
        }
        m_CurrentLevelInfo = DataConfigLevel.Singleton().GetLevelInfoByID(m_Info.resultInfo.m_ID);
        SoundManager.Singleton().m_SoundEffect.Play("FinishGame");
        Invoke("OnCallbackShowMainAniOver",0.1f);
    }

    public void OnCallbackShowMainAniOver()
    {
        if (m_Info == null)
        {
            return;
        }
        // Converted through decimal, rounded to three places and turned back to float, so 12.34567
        // becomes 12.346; decimal.Round sends exact midpoints to the even digit.
        m_distance_label.text = (float)decimal.Round((decimal)m_Info.carPlayerInfo.mCurrentMoveTime, 3) + Localization.Get("TXT_20");
        // A challenge the result's block reports won (is_success, as the car-team challenge's result_val)
        // is titled won, any other failed.
        bool won = m_Info.m_repResult.carMasterChallengeResult != null && m_Info.m_repResult.carMasterChallengeResult.is_success != 0;
        m_title_label.text = Localization.Get(won ? "RACE_RESULT_24" : "RACE_RESULT_22");
        m_rank_label.text = Localization.Get(won ? "RACE_RESULT_25" : "RACE_RESULT_23");

        // The gate opens 0.2 s after the labels are set, so an early tap on the mask is ignored.
        Invoke("setCanClickNext", 0.2f);
    }

    private void setCanClickNext()
    {
        canClickNext = true;
    }

    public void OnClickMaskBg()
    {
        if (!canClickNext)
        {
            return;
        }
        if (m_Info == null)
        {
            return;
        }
        // The transfer is requested only once a reply is attached, and the click sound plays only
        // then.
        if (m_Info.m_repResult == null)
        {
            return;
        }

        SoundManager.Singleton().m_SoundEffect.Play("Button_Normal");
        ReqTransfer reqTransfer = new ReqTransfer();
        this.SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_TRANSFER, reqTransfer);

    }
}
