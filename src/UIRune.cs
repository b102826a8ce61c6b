/*
 * Shows the rune slot board. Awake makes one slot object per mystic-tree config entry under
 * mInitPos, and InitUI places each slot by its config and fills it from the rune data. A slot
 * click leads to one of three results: show the equipped rune, prompt to unlock a locked slot, or
 * open a rune list to equip one. Equip, unequip and unlock only send requests to RuneDataManager.
 * The board changes when the operate-result event returns, and the property panel is then
 * recomputed from all slots; that handler is registered only while the object is enabled.
 */
using UnityEngine;
using System.Collections.Generic;
public class UIRune : UIBase
{
    public GameObject mPosItem ;
    public Transform mInitPos;
    public UIRuneItemInfo mItemInfo;
    public UILabel txt_tag1;
    public UILabel txt_tag2;
    public UILabel txt_tag3;
    public UIRuneProperty mRuneProperty;
	/// <summary>
	/// One slot per config entry, in config order; InitUI pairs slot i with config index i, so the
	/// list must match the config count that Awake reads.
	/// </summary>
	private List<UIRuneItemPos> mPosList = new List<UIRuneItemPos>();
    /// <summary>
    /// Starts true so the first OnEnable skips InitUI; OnDisable clears it so a later re-enable
    /// rebuilds the slots from current data, and InitUI sets it back to true.
    /// </summary>
    private bool mIsInit = true;
	// Use this for initialization
    void Awake()
    {
        // Slots are created once here and reused; InitUI refills their contents and positions on
        // each show.
        int _Count = DataConfigMysticTree.Singleton().GetTreeCount();
        for (int i = 0; i < _Count; i++)
        {
            // Each clone is parented under mInitPos; its final local position is set later from
            // the config Location in InitUI.
            mPosList.Add(((GameObject)GameObject.Instantiate(mPosItem)).GetComponent<UIRuneItemPos>());
            OtherTool.FixTransformParent(mInitPos, mPosList[mPosList.Count - 1].transform);
        }
        txt_tag1.text = Localization.Get("RUNE_TAG_1");
        txt_tag2.text = Localization.Get("RUNE_TAG_2");
        txt_tag3.text = Localization.Get("RUNE_TAG_3");
    }

    public override void ShowUI(object pSender)
    {
        base.ShowUI(pSender);
        InitUI();
    }

	private void InitUI()
    {
        mIsInit = true;
        for (int i = 0; i < mPosList.Count; i++ )
        {
            // Config index i drives slot i, but the cell info is looked up by the config ID rather
            // than by index.
            MysticTreeCfgInfo _MysticCfg = DataConfigMysticTree.Singleton().GetInfoByIndex(i);
            RuneCellInfo _Info = RuneDataManager.Instance.GetCellInfo(_MysticCfg.ID);
            // A slot with cell info gets its rune id and false; a slot with no cell info gets rune
            // id 0 and true. This board is passed in either way.
            if (_Info != null)
                mPosList[i].InitWithItem(_MysticCfg.ID, _MysticCfg.MainType, _Info.id,false, this);
            else
                mPosList[i].InitWithItem(_MysticCfg.ID, _MysticCfg.MainType, 0, true, this);
            mPosList[i].transform.localPosition = _MysticCfg.Location;
        }
        // Both panels are refreshed after every slot is filled, since InitProperty reads the whole
        // slot list.
        mItemInfo.InitWithFather(this);
        mRuneProperty.InitProperty(mPosList);
    }

	// Update is called once per frame
	void Update () {
	
	}

    void OnEnable()
    {
        // Only rebuilds after a disable; the first show is built by ShowUI.
        if (!mIsInit)
            InitUI();
        // Registered per enable and removed in OnDisable, so results that arrive while hidden are
        // not applied here; the rebuild on the next enable covers them.
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_RUNE_OPERATE_RESULT, OnRuneOperateResult);
    }

    void OnDisable()
    {
        mIsInit = false;
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_RUNE_OPERATE_RESULT, OnRuneOperateResult); 
    }

    private object OnRuneOperateResult(object pSender)
    {
        zenvodor.protocol.ss2c.RepRuneOperateResult _Result = pSender as zenvodor.protocol.ss2c.RepRuneOperateResult;
        // A failed operation changes nothing, not even the property panel.
        if (_Result.result != zenvodor.app.rune.ResultErrorType.RUNE_ERROR_NONE)
            return null;
        // Equip
        if (_Result.action == zenvodor.app.rune.OperateType.RUNE_OPERATE_FIX)
        {
            // cell_idx is matched against each slot's position ID, not its list index.
            UIRuneItemPos _TargetPos = GetPosWithID(_Result.cell_idx);
            if (_TargetPos == null)
                Debug.LogError("Cant Find Target Pos:" + _Result.cell_idx);
            else
            {
                _TargetPos.SetItemID(_Result.rune_idx);
                // The info panel switches to the rune just equipped in that slot.
                mItemInfo.SetItem(_Result.rune_idx, _TargetPos.GetPosID());
            }
        }
        // Unequip
        else if (_Result.action == zenvodor.app.rune.OperateType.RUNE_OPERATE_UNFIX)
        {
            UIRuneItemPos _TargetPos = GetPosWithID(_Result.cell_idx);
            if (_TargetPos == null)
                Debug.LogError("Cant Find Target Pos:" + _Result.cell_idx);
            else
            {
                _TargetPos.SetItemID(0);
                // (0, 0) empties the info panel.
                mItemInfo.SetItem(0,0);
            }
        }
        // Unlock
        else if (_Result.action == zenvodor.app.rune.OperateType.RUNE_OPERATE_DEBLOCK)
        {
            UIRuneItemPos _TargetPos = GetPosWithID(_Result.cell_idx);
            if (_TargetPos == null)
                Debug.LogError("Cant Find Target Pos:" + _Result.cell_idx);
            else
            {
                _TargetPos.SetUnLock();
            }
        }
        // Runs after every successful result, including actions other than the three handled
        // above.
        mRuneProperty.InitProperty(mPosList);
        return null;
    }

    public void OnClickOffItem(uint PosID)
    {
        // Only sends the request; the slot is emptied when the unfix result arrives in
        // OnRuneOperateResult.
        RuneDataManager.Instance.ReqRuneUnfix(PosID);
    }

    public void OnClickChangeItem(uint PosID)
    {
        // The slot config supplies UnitType, which filters the player's runes below.
        MysticTreeCfgInfo _Info = DataConfigMysticTree.Singleton().GetCfgInfo(PosID);
        if (_Info == null)
        {
            LogManager.LogError("MysticTreeCfgInfo is null,id = " + PosID);
            return;
        }
        List<RuneInfo> _TranInfo = RuneDataManager.Instance.SelectSameMainType(_Info.UnitType);
        // With no rune of a matching main type, a tip is shown instead of an empty list.
        if (_TranInfo.Count == 0)
        {
            string str3 = Localization.Get("RUNE_TIP_12");
            TipManager.Instance.ShowTip(str3);
        }
        else
        {
            ShowUIInfo vInfo = new ShowUIInfo();
            vInfo.UIName = "UIRuneList";
            // The rune list receives the position ID as its sender.
            vInfo.pSender = PosID;
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, vInfo);
        }
    }

    public void OnClickItem(UIRuneItemPos Target)
    {
        // Every slot is unselected first, and this method does not re-select Target.
        for (int i = 0; i < mPosList.Count; i++)
            mPosList[i].UnSelect();
        // Cases are checked in order: a slot holding an item shows it; a locked slot prompts an
        // unlock; an empty unlocked slot empties the info panel and opens the rune list.
        if (Target.GetIsHaveItem())
        {
            mItemInfo.SetItem(Target.GetItemID(), Target.GetPosID());
        }
        else if (Target.GetIsLock())
        {
            mItemInfo.SetItem(0, 0);
            // The prompt targets the lowest-SubType locked slot of the same main type, not
            // necessarily the clicked one; the clicked slot is used only when none is found.
            UIRuneItemPos _TargetPos = GetNextUnlockPos(Target.mPosConfigInfo.MainType);
            if (_TargetPos == null)
            {
                WorldMatchCfg _WorldMatchCfg = DataConfigWorldMatch.Singleton().GetCfgInfoBySubType(Target.GetQualifyRank());
                // Hint 0 is used for cost type 3 (checked against diamonds in IsEnoughMoney), hint
                // 1 otherwise. The arguments are the world-match name for the slot's qualify rank
                // (empty when no config matches) and the amount UnlockCost[2].
                string str3 = string.Format(Target.mPosConfigInfo.UnlockCost[1] == 3 ? Localization.Get("RUNE_LOCK_HINT_0") : Localization.Get("RUNE_LOCK_HINT_1"), _WorldMatchCfg == null ? string.Empty : _WorldMatchCfg.Name, Target.mPosConfigInfo.UnlockCost[2]);
                // GoToUnlock receives the pressed button and this slot as its argument.
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), str3, new string[] { Localization.Get("RUNE_LOCK_HINT_5"), Localization.Get("RUNE_LOCK_HINT_2") }, null, GoToUnlock, Target));
            }
            else
            {
                WorldMatchCfg _WorldMatchCfg = DataConfigWorldMatch.Singleton().GetCfgInfoBySubType(_TargetPos.GetQualifyRank());
                string str3 = string.Format(_TargetPos.mPosConfigInfo.UnlockCost[1] == 3 ? Localization.Get("RUNE_LOCK_HINT_0") : Localization.Get("RUNE_LOCK_HINT_1"), _WorldMatchCfg == null ? string.Empty : _WorldMatchCfg.Name, _TargetPos.mPosConfigInfo.UnlockCost[2]);
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), str3, new string[] { Localization.Get("RUNE_LOCK_HINT_5"), Localization.Get("RUNE_LOCK_HINT_2") }, null, GoToUnlock, _TargetPos));
            }
        }
        else
        {
            mItemInfo.SetItem(0, 0);
            OnClickChangeItem(Target.GetPosID());
        }
    }

    private void OnClickReturn()
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, name);
    }

    protected void GoToUnlock(int index, object vObj)
    {
        // index is the tip button pressed. 0 opens the world match when it can be entered; 1 tries
        // a paid unlock of the slot passed as vObj.
        if (index == 0)
        {
            if (!WorldMatchDataManager.Singleton().CanEnterWorldMatch())
                return;
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIWorldMatchMain");
        }
        else if (index == 1)
        {
            UIRuneItemPos _TargetPos = vObj as UIRuneItemPos;
            // IsEnoughMoney shows its own prompt when funds are short, so a false result needs
            // nothing more here.
            if (IsEnoughMoney(_TargetPos))
                RuneDataManager.Instance.ReqRuneCellDeblock(_TargetPos.GetPosID(), zenvodor.app.rune.DeblockType.DeblockType_Diamond);
        }
    }

    private UIRuneItemPos GetNextUnlockPos(uint MainType)
    {
        // 9999 marks "none found". If no locked slot of this main type exists, it stays 9999 and
        // the check below returns null.
        uint Subtype = 9999;
        for (int i = 0; i < mPosList.Count; i++)
        {
            if (mPosList[i].mPosConfigInfo.MainType == MainType && mPosList[i].GetIsLock())
            {
                if (mPosList[i].mPosConfigInfo.SubType < Subtype)
                    Subtype = mPosList[i].mPosConfigInfo.SubType;
            }
        }
        // Any smallest SubType above 1000 is treated as none. Example: locked slots of this type
        // with SubTypes 3 and 5 give 3, and the second loop returns the first slot with SubType 3.
        if (Subtype > 1000)
            return null;
        for (int i = 0; i < mPosList.Count; i++)
        {
            if (mPosList[i].mPosConfigInfo.MainType == MainType && mPosList[i].mPosConfigInfo.SubType == Subtype)
                return mPosList[i];
        }
        return null;
    }

    private bool IsEnoughMoney(UIRuneItemPos Target)
    {
        // UnlockCost[1] is the currency type and UnlockCost[2] the amount. 0 is free, 3 is checked
        // against diamonds and 4 against coins.
        if (Target.mPosConfigInfo.UnlockCost[1] == 0)
            return true;
        if (Target.mPosConfigInfo.UnlockCost[1] == 3 && DataUserManager.Singleton().GetUserInfo().DiamondCount >= Target.mPosConfigInfo.UnlockCost[2])
            return true;
        else if (Target.mPosConfigInfo.UnlockCost[1] == 4 && DataUserManager.Singleton().GetUserInfo().CoinCount >= Target.mPosConfigInfo.UnlockCost[2])
            return true;
        // Reached when funds are short or the type is not 0, 3 or 4. Example: type 4, cost 200 and
        // 150 coins falls through to the shop tip, whose GoToShop callback gets 4.
        if (Target.mPosConfigInfo.UnlockCost[1] == 3)
            PopupDiamond();
        else
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("RUNE_LOCK_HINT_3"), new string[] { Localization.Get("UITIP_SUBMIT") }, null, GoToShop, 4));
        return false;
    }

    protected void GoToShop(int index, object vObj)
    {
        if (index == 0)
        {
            LogManager.Log("进入商城！");
            ShowUIInfo vInfo = new ShowUIInfo();
            vInfo.UIName = "UIShop";
            // The shop opens with 1 as its sender here; OnClickGoShop passes 5 for the diamond
            // case.
            vInfo.pSender = (uint)1;
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, vInfo);
        }
    }

    public void PopupDiamond()
    {
        string str = Localization.Get("SHOP_0");
        // OnClickGoShop handles the choice: button 0 opens the shop, button 1 the diamond online
        // race.
        TipManager.Instance.ShowTip(str, OnClickGoShop, new string[] { Localization.Get("TXT_5"),Localization.Get("RACE_DIAMOND_ONLINE") });
    }

    private void OnClickGoShop(int index, object vObj)
    {
        if (index == 0)
        {
            ShowUIInfo vInfo = new ShowUIInfo();
            vInfo.UIName = "UIShop";
            vInfo.pSender = (uint)5;
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, vInfo);
            return; 
        }
        else if (index == 1)
        {
            // The race path stops with a tip when race 7 is not open for the user.
            if (!DataUserManager.Singleton().GetUserInstance().IsRaceOpen(7))
            {
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("RACE_DIAMOND_PVP_CLOSE"), new string[] { Localization.Get("UITIP_SUBMIT") }));
                return;
            }

            // From the shop or player scene, a fight level is initialised before the selection UI
            // opens; from other scenes the selection opens directly.
            if (GameSceneManager.Singleton().mCurrentLevel.name == "Scene_Shop" || GameSceneManager.Singleton().mCurrentLevel.name == "Scene_Player")
            {
                DataLevelSendInfo data = new DataLevelSendInfo();
                data.ID = 1001;
                data.MainType = 13;
                data.SubType = 0;
                data.MapPrefab = "Scene_0_1";
                SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL, data);
            }
            ShowUIInfo vInfo = new ShowUIInfo();
            vInfo.UIName = "UIOnlineRaceGradeSelection";
            RaceInfo s = new RaceInfo();
            // The selection UI receives an online competition in the diamond double PvP model.
            s.competitionType = zenvodor.app.scene.CompetitionType.eONLINE_COMPETITION;
            s.m_RaceModel = zenvodor.app.scene.PvpModel.ePVP_DIAMOND_DOUBLE_MODEL;
            vInfo.pSender = s;
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, vInfo);
        }
    }

    private UIRuneItemPos GetPosWithID(uint PosID)
    {
        // Linear search by position ID; returns null when no slot matches, which the result
        // handler logs.
        for (int i = 0; i < mPosList.Count; i++)
        {
            if (mPosList[i].GetPosID() == PosID)
                return mPosList[i];
        }
        return null;
    }
}
