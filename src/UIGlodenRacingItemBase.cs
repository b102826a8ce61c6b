/*
 * Shared base for items in the gold racing activity list. A subclass sets CurrentButtonState and
 * CurrentCostValue, then calls CheckEnter to decide whether a click may proceed. CheckEnter asks
 * for physical first, then tests the entry condition for the current state. When the player lacks
 * gold or diamonds, a tip opens whose button callbacks lead to the matching shop or to the online
 * diamond race. ConvertTimeToString formats a countdown for the subclasses.
 */
using UnityEngine;
using zenvodor.app.scene;
/// <summary>
/// 活动列表界面上的item
/// </summary>
public class UIGlodenRacingItemBase : UIRaceStartBase
{
    UIGlodenRacingInterface mFather = null;

    /// <summary>
    /// Codes read by CheckEnter: 1 free entry, 2 diamond fee, 3 gold fee, 4 VIP level too low, 5
    /// cooldown; 0 and any other value deny entry.
    /// </summary>
    protected int CurrentButtonState = 0;
    /// <summary>
    /// Fee compared against the diamond balance in state 2 and the gold balance in state 3;
    /// subclasses set it only for paid entries.
    /// </summary>
    protected uint CurrentCostValue = 0;
    /// <summary>
    /// Server timestamp at which the cooldown ends; subclasses compare it with
    /// TimeUtils.CurrentServerTime.
    /// </summary>
    protected uint mLeftTime = 0;

    public UIButton startButton;
    public UIButton finishImmeButton;
    private bool mIsClickButton = false;

    public virtual void InitWithFather(UIGlodenRacingInterface Target)
    {
        mFather = Target;
    }

    /// <summary>
    /// Empty virtual hooks; only overrides in subclasses give them behaviour.
    /// </summary>
    public virtual void OnClickItem()
    { }
    public virtual void OnClickItemImmeliaty()
    { }
    public virtual void StartGame()
    { }

    /// <summary>
    /// Physical is checked before the state, so a player with none gets the buy-power prompt even
    /// during cooldown. Only states 1 to 3 can return true. States 2 and 3 with too little money
    /// show a warning and fall through to false, and state 4 opens the profile on its VIP tab.
    /// </summary>
    protected bool CheckEnter()
    {
        if(userManager.GetUserInfo().PhysicalCount < 1)
        {
            GoToBuyPhysical(0, null);
            return false;
        }
        //免费进
        if (CurrentButtonState == 1)
        {
            return true;
        }
        //花钻石进
        if (CurrentButtonState == 2 && CanDiamondCheckMoney(true, CurrentCostValue))
        {
            return true;
        }
        //花金币进
        if (CurrentButtonState == 3 && CanGoldCheckMoney(true, CurrentCostValue))
        {
            return true;
        }
        //CD
        if (CurrentButtonState == 5)
        {
            return false;
        }
        //vip没达到
        if (CurrentButtonState == 4)
        {
            ShowUIInfo info = new ShowUIInfo();
            info.UIName = "Main_UIProfile";
            info.pSender = UIProfile.TAG_VIP;
            this.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, info);
        }
        return false;
    }

    /// <summary>
    /// Signature matches a tip-button callback; only index 0 does anything.
    /// </summary>
    protected void GoToBuyPhysical(int index, object vObj)
    {
        if (index == 0)
        {
            this.ReqBuyPower();
        }
    }

    /// <summary>
    /// Returns true when the copper_crown balance is at least TargetValue, e.g. balance 500 and
    /// value 500 gives true. On a shortage it can show a tip with one buy button that is handled by
    /// OnClickGoShopGold.
    /// </summary>
    public bool CanGoldCheckMoney(bool showWarn, uint TargetValue)
    {
        DataUserInfo userInfo = DataUserManager.Singleton().GetUserInfo();
        string str = string.Empty;
        if (userInfo.copper_crown < TargetValue)
        {
            if (showWarn)
            {
                str = Localization.Get("SHOP_21", true);
                TipManager.Instance.ShowTip(str, OnClickGoShopGold, new string[] { Localization.Get("COMMON_BUY", true) });
            }
            return false;
        }
        return true;
    }

    public bool CanDiamondCheckMoney(bool showWarn, uint TargetValue)
    {
        DataUserInfo userInfo = DataUserManager.Singleton().GetUserInfo();
        string str = string.Empty;
        if (userInfo.DiamondCount < TargetValue)
        {
            if (showWarn)
            {
                str =  Localization.Get("SHOP_0", true);
                // Button index 0 is buy and index 1 is the diamond online race;
                // OnClickGoShopDiamond acts on that index.
                TipManager.Instance.ShowTip(str, OnClickGoShopDiamond, new string[] { Localization.Get("COMMON_BUY", true), Localization.Get("RACE_DIAMOND_ONLINE", true) });
            }
            return false;
        }
        return true;
    }

    void OnClickGoShopDiamond(int index,object vObj)
    {
        if (index == 0)
        {
            ShowUIInfo info = new ShowUIInfo();
            info.UIName = "UIShop";
            info.pSender = (uint)DataConfigShop.ShopIndex.DIAMONDSHOP;
            this.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, info);
        }
        else if (index == 1)
        {
            // When the online competition is closed, only a notice is shown and nothing else
            // opens.
            if (!DataUserManager.Singleton().GetUserInstance().IsRaceOpen((uint)CompetitionType.eONLINE_COMPETITION))
            {
                this.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT", true),
                    Localization.Get("RACE_DIAMOND_PVP_CLOSE", true),
                    new string[] { Localization.Get("UITIP_SUBMIT", true) }));
                return;
            }

            // From the shop or player scene, a fixed level description is sent first, and the
            // grade selection UI is opened after it.
            if (GameSceneManager.Singleton().mCurrentLevel.name == "Scene_Shop" || GameSceneManager.Singleton().mCurrentLevel.name == "Scene_Player")
            {
                DataLevelSendInfo info2 = new DataLevelSendInfo();
                info2.ID = 1001;
                info2.MainType = 13;
                info2.SubType = 0;
                info2.MapPrefab = "Scene_0_1";
                SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL, info2);
            }

            // Opens grade selection already set to the online diamond double model.
            ShowUIInfo rsInfo = new ShowUIInfo();
            rsInfo.UIName = "UIOnlineRaceGradeSelection";
            RaceInfo info = new RaceInfo();
            info.competitionType = CompetitionType.eONLINE_COMPETITION;
            info.m_RaceModel = PvpModel.ePVP_DIAMOND_DOUBLE_MODEL;
            rsInfo.pSender = info;
            this.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, rsInfo);
        }
    }

    void OnClickGoShopGold(int index, object vObj)
    {
        if (index == 0)
        {
            ShowUIInfo info = new ShowUIInfo();
            info.UIName = "UIShop";
            info.pSender = (uint)DataConfigShop.ShopIndex.GOLDSHOP;
            this.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, info);
        }
    }

    /// <summary>
    /// Each part is zero-padded to two digits, e.g. hours 1, minutes 5, seconds 30 gives
    /// "01:05:30"; hours of 100 or more print all their digits.
    /// </summary>
    protected string ConvertTimeToString(uint TargetTime)
    {
        uint hours = TimeUtils.GetHours(TargetTime);
        uint minutes = TimeUtils.GetMinutes(TargetTime);
        uint seconds = TimeUtils.GetSeconds(TargetTime);
        string str = string.Empty;
        if (hours < 10)
        {
            str = str + "0" + hours + ":";
        }
        else
        {
            str = str + hours + ":";
        }
        if (minutes < 10)
        {
            str = str + "0" + minutes + ":";
        }
        else
        {
            str = str + minutes + ":";
        }
        if (seconds < 10)
        {
            str = str + "0" + seconds;
        }
        else
        {
            str = str + seconds;
        }
        return str;
    }
}
