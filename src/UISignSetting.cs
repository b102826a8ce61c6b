/*
 * Runs the profile panel where the player edits a signature and a display name, and also declares
 * the plain result records used by the race result screens. Awake preloads both inputs from the
 * stored user info and puts the name-change cost into the button caption. Each set button trims
 * its input, skips unchanged values, and checks the forbidden-word list; for names it first checks
 * the configured currency balance. It then sends a request event with the text as UTF-8 bytes.
 * Server replies arrive as events registered in OnEnable. On success the handlers copy the current
 * input into the local user info, and every reply shows a tip.
 */
using System;
using System.Collections.Generic;
using zenvodor.app.shop;
public class UISignSetting : UIBase
{
    #region 组建
    public UILabel m_titleLabel;

    //设置个性标签
    public UILabel m_btnSetSignLabel;
    public UIInput sign_input;

    //设置名称
    public UILabel m_nameTitleLabel;
    public UILabel m_signTitleLabel;
    public UILabel m_btnSetNameLabel;
    public UIInput name_input;
    #endregion

    void Awake()
    {
        sign_input.value = DataUserManager.Singleton().GetUserInfo().sign_name;

        name_input.value = DataUserManager.Singleton().GetUserInfo().UserName;
        // m_changeNameCost[1] is the amount shown here and used in the balance checks;
        // m_changeNameCost[0] selects which balance is compared.
        m_btnSetNameLabel.text = string.Format(Localization.Get("UIProfile_21"), DataConfigGame.m_changeNameCost[1]);
    }

    public override void ShowUI(object pSender)
    {
        base.ShowUI(pSender);
    }

    private void OnEnable()
    {
        InitButtonMessage(this.transform);
        // Handlers are registered in OnEnable and removed in OnDisable, so replies are only
        // handled while the panel is active.
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_SIGN_NAME_OP_RESULT, OnResultInfo);
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_CHANGE_NAME_OP_RESULT, OnChangeNameResultInfo);
    }

    private void OnDisable()
    {
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_SIGN_NAME_OP_RESULT, OnResultInfo);
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_CHANGE_NAME_OP_RESULT, OnChangeNameResultInfo);
    }


    private object OnResultInfo(object pSender)
    {
        zenvodor.protocol.ss2c.repSignNameOpt info = pSender as zenvodor.protocol.ss2c.repSignNameOpt;
        string str = string.Empty;
        // Any op_type other than 1 falls through to the second tip and leaves the stored signature
        // unchanged.
        if(info.op_type==1)//设置成功
        {
            // The stored signature is read from the input when the reply arrives, trimmed the same
            // way as when it was sent.
            DataUserManager.Singleton().GetUserInfo().sign_name = sign_input.value.Trim();

            str = Localization.Get("UIProfile_22");
        }
        else
        {
            str = Localization.Get("UIProfile_23");
        }
        TipManager.Instance.ShowTip(str, null);
        return null;
    }

    private object OnChangeNameResultInfo(object pSender)
    {
        string str = string.Empty;
        zenvodor.protocol.ss2c.repChangeNameOpt info = pSender as zenvodor.protocol.ss2c.repChangeNameOpt;
        // Three outcomes: 1 also updates the stored name; 2 and any other value only choose
        // between two different tips.
        if(info.op_type==1)//设置成功
        {
            DataUserManager.Singleton().GetUserInfo().UserName = name_input.value.Trim();

            str = Localization.Get("UIProfile_22");
        }
        else if (info.op_type == 2)//没有改动
        {            
            str = Localization.Get("UIProfile_23");
        }
        else
        {
            str = Localization.Get("UIProfile_24");
        }
        TipManager.Instance.ShowTip(str, null);
        return null;
    }


    public void OnClickBtnSetSign()
    {
        string target = sign_input.value.Trim();
        // An unchanged signature sends nothing and shows no tip.
        if (DataUserManager.Singleton().GetUserInfo().sign_name == target)
            return;

        if (DataConfigForbidden.Singleton().ContainForbiddenWords(target))
        {
            string str = Localization.Get("TIP_1");
            TipManager.Instance.ShowTip(str, null);
            return;
        }

        zenvodor.protocol.c2ss.reqSignName req = new zenvodor.protocol.c2ss.reqSignName();
        // The request carries the trimmed text as UTF-8 bytes.
        req.sign_name = System.Text.Encoding.UTF8.GetBytes(target);
        req.ToBin();
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_SIGN_NAME_SETTINGS, req);
    }

    /// <summary>
    /// Button handler for the low-balance tips raised by OnClickBtnSetName. Index 0 opens the shop:
    /// the diamond shop when the cost type is "3", the gold shop otherwise. Index 1 exists only on
    /// the diamond tip.
    /// </summary>
    void OnUITipButtonClicked2(int index, object vObj)
    {
        LogManager.Log("点击了按钮" + index);
        if (index == 0)
        {
            ShowUIInfo vInfo = new ShowUIInfo();
            vInfo.UIName = "UIShop";
            if (DataConfigGame.m_changeNameCost[0] == "3")
                vInfo.pSender = Convert.ToUInt32(ShopType.Shop_Diamond);
            else
                vInfo.pSender = Convert.ToUInt32(ShopType.Shop_Gold);

            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, vInfo);
        }
        //钻石不足跳入
        else if (index == 1)
        {
            // If that race is locked, only an informational tip is raised. Otherwise the online
            // grade selection opens in diamond double PVP mode.
            if (!DataUserManager.Singleton().GetUserInstance().IsRaceOpen(7))
            {
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"),
                    Localization.Get("RACE_DIAMOND_PVP_CLOSE"),
                    new string[] { Localization.Get("UITIP_SUBMIT") }, null, null, null, true)); //功能尚未开启，请先解锁!
            }
            else
            {
                // From the shop or player scene, a level init event with fixed values is sent
                // before the selection UI is shown.
                if (GameSceneManager.Singleton().mCurrentLevel.name == "Scene_Shop" || GameSceneManager.Singleton().mCurrentLevel.name == "Scene_Player")
                {
                    DataLevelSendInfo myLevel = new DataLevelSendInfo();
                    myLevel.ID = 1001;
                    myLevel.MainType = 13u;
                    myLevel.SubType = 0u;
                    myLevel.MapPrefab = "Scene_0_1";
                    SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL, myLevel);
                }
                ShowUIInfo vInfo = new ShowUIInfo();
                vInfo.UIName = "UIOnlineRaceGradeSelection";
                RaceInfo myInfo = new RaceInfo();
                myInfo.competitionType = zenvodor.app.scene.CompetitionType.eONLINE_COMPETITION;
                myInfo.m_RaceModel = zenvodor.app.scene.PvpModel.ePVP_DIAMOND_DOUBLE_MODEL;
                vInfo.pSender = myInfo;
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, vInfo);
            }

        }
    }

    public void OnClickBtnSetName()
    {      
        string target = name_input.value.Trim();
        if(DataUserManager.Singleton().GetUserInfo().UserName==target)
            return;

        // Cost type 3 is checked against DiamondCount and type 4 against CoinCount. For example,
        // type 3 with amount 50 and 30 diamonds shows the diamond tip and sends no request. These
        // checks run before the forbidden-word check. UInt32.Parse and UInt64.Parse throw on
        // config text that is not numeric.
        if (UInt32.Parse(DataConfigGame.m_changeNameCost[0]) == 3 && UInt64.Parse(DataConfigGame.m_changeNameCost[1]) > DataUserManager.Singleton().GetUserInfo().DiamondCount)
        {      
            TipManager.Instance.ShowTip(Localization.Get("SHOP_0"), OnUITipButtonClicked2,
                             new string[] { Localization.Get("COMMON_BUY"),Localization.Get("RACE_DIAMOND_ONLINE")});    //用于钻石不足时的提示                   
            return;
        }

        // The gold tip offers only the buy button, so the handler receives index 0 from it.
        if (UInt32.Parse(DataConfigGame.m_changeNameCost[0]) == 4 && UInt64.Parse(DataConfigGame.m_changeNameCost[1]) > DataUserManager.Singleton().GetUserInfo().CoinCount)
        {            
            TipManager.Instance.ShowTip(Localization.Get("SHOP_21"), OnUITipButtonClicked2,
                             new string[] { Localization.Get("COMMON_BUY")});
            return;
        }
        if (DataConfigForbidden.Singleton().ContainForbiddenWords(target))
        {
            string str = Localization.Get("TIP_1");
            TipManager.Instance.ShowTip(str, null);
            return;
        }

        zenvodor.protocol.c2ss.reqChamgeName req = new zenvodor.protocol.c2ss.reqChamgeName();
        req.name = System.Text.Encoding.UTF8.GetBytes(target);
        req.ToBin();
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_CHANE_NAME, req);
    }

    public void OnClickClose()
    {
        OnClickReturn();
    }

    private void OnClickReturn()
    {
        LogManager.Log("Return！");
        // Hides this panel by its UI name.
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UISignSetting");
    }
}

/// <summary>
/// Per-race summary of the main player, held in StructResult_Info.m_PlayerInfo.
/// </summary>
public class StructResult_Car_MainPlayer
{
    public float m_MoveDistance;
    public int m_DestroyCar;
    public uint m_OvertakingCount;
    public int m_CostTime;
    public int m_Number;
    public string Name;
    public int m_CollideTimes;
    public int m_CurrentNo2Times;
    public int m_CurrentMaxSpeed;
}

/// <summary>
/// Summary for each other racer, held in StructResult_Info.m_AIInfo.
/// </summary>
public class StructResult_Car_AI
{
    public int m_CostTime;
    public int m_Number;
    public float m_MoveDistance;
    public string Name;
    public uint m_UserId;
    public uint m_picId;
}

/// <summary>
/// Result record passed to the result screens. The classic screen reads m_ID for the level lookup
/// and rankInfo for the ranking list. The player record, the list and the rank table are created
/// with the object, so they start non-null.
/// </summary>
public class StructResult_Info
{
    public StructResult_Car_MainPlayer m_PlayerInfo = new StructResult_Car_MainPlayer();
    public List<StructResult_Car_AI> m_AIInfo = new List<StructResult_Car_AI>();
    public uint m_MainType;
    public uint m_SubType;
    public uint m_CupCount;
    public int m_LevelIndex;
    public int m_Level;
    public int m_MaxDistance;
    public zenvodor.protocol.ss2c.InsResultEle[] m_StarDetail;
    public uint m_ID;
    public uint m_GoldCount;
    public uint m_Honor;
    public uint m_WorldLeagueTimes;
    public LevelRankInfo rankInfo = new LevelRankInfo();
}
