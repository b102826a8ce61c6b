/*
 * Drives one slot panel on the car upgrade screen, showing either a main unit or a sub unit. Each
 * init method stores the unit data and its slot, and points ClickFun at fillMainUnit or
 * fillSubUnit. That fill runs at once when isUpdate is set, or else at the end of each fade in or
 * out. inToOut and outToIn play an alpha tween and can chain the opposite fade when the first one
 * finishes. For sub units, the unpack button checks the currency balance, asks for confirmation
 * and sends an unequip request. That request moves the part into a free slot in the player's
 * warehouse.
 */
using UnityEngine;
using zenvodor.app.shop;

public class UIUnitInfoPane : Controller
{
    public UITexture icon;
    public UIButton btnUnpack;
    public UILabel nameLabel;
    public UILabel lvLabel;
    public UILabel btnLabel;
    public UILabel lvNameLabel;
    public TweenScale_Extern lvLabelTW;
    public UIUpdateCarItemStar m_Star;
    public GameObject m_bgEff;
    public GameObject m_lvUpEff;


    /// <summary>
    /// Set by the init methods. It is told when a fade ends and supplies the current car for the
    /// unequip request.
    /// </summary>
    private UIUpdateCarInterface m_Father;

    [HideInInspector]
    public uint m_Pos;

    [HideInInspector]
    public GameCarMainUnit m_mainUnitInfo;

    [HideInInspector]
    public DataConfigMainUnitInfo m_mainUnitConfig;


    [HideInInspector]
    public GameCarSubUnit m_subUnitInfo;

    [HideInInspector]
    public SubUnitConfigInfo m_subUnitConfig;
    [HideInInspector]
    public ItemConfigInfo m_subUnitItemConfig;

    [HideInInspector]
    public UnitOrderConfigInfo m_PosConfig;


    public TweenAlpha_Extern tw = null;
    RegistFunction ClickFun;

    /// <summary>
    /// Set when a fade should be followed by the opposite fade; onFinished reads these flags.
    /// </summary>
    bool _needIn = false;

    bool _needOut = false;

    /// <summary>
    /// Tracks whether the panel is in the visible state, so a fade to the state it is already in
    /// finishes at once.
    /// </summary>
    bool isIn = true;

    void Awake()
    {
        if (tw == null)
            tw = gameObject.GetComponentInChildren<TweenAlpha_Extern>();
        // Kept disabled so the fade runs only when inToOut or outToIn starts it.
        tw.enabled = false;
        btnLabel.text = Localization.Get("PART_50");
        m_lvUpEff.SetActive(false);
    }

    /// <summary>
    /// Does nothing until an init method has set m_Father. Otherwise it notifies the parent, starts
    /// any chained fade and reruns the current fill function.
    /// </summary>
    public void onFinished()
    {
        if (m_Father == null || tw == null)
            return;

        m_Father.unitInfoPaneMoveEnd();

        if (_needIn)
        {
            outToIn();
        }
        if (_needOut)
        {
            inToOut();
        }
        ClickFun(null);
    }

    public void inToOut(bool needIn = false)
    {
        _needIn = needIn;
        _needOut = false;
        m_bgEff.SetActive(false);

        // Already faded out, so the finish step runs at once without playing the tween.
        if (!isIn)
        {
            onFinished();
            return;
        }
        isIn = false;

        if (tw == null)
            tw = gameObject.GetComponentInChildren<TweenAlpha_Extern>();
        tw.enabled = true;
        tw.PlayForward();
    }


    public void outToIn(bool needOut = false)
    {
        _needIn = false;
        _needOut = needOut;
        m_bgEff.SetActive(true);
        if (isIn)
        {
            onFinished();
            return;
        }
        isIn = true;

        if (tw == null)
            tw = gameObject.GetComponentInChildren<TweenAlpha_Extern>();
        tw.enabled = true;
        // Reverse playback of the same alpha tween fades the panel back in.
        tw.PlayReverse();
    }

    void OnEnable()
    {
        UIEventListener.Get(btnUnpack.gameObject).onClick = OnUnpackBtnClick;
    }

    void OnDisable()
    {
        UIEventListener.Get(btnUnpack.gameObject).onClick = null;
    }

    private void OnUITipButtonClicked2(int index, System.Object vObj)
    {
        LogManager.Log("点击了按钮" + index);
        if (index == 0) //确定
        {
            // Removal cost type 3 opens the diamond shop and type 4 the gold shop, matching the
            // currency that was short.
            if (m_subUnitConfig.Remoce_ID == 3) //购买钻石
            {
                ShowUIInfo showUIInf = new ShowUIInfo();
                showUIInf.UIName = "UIShop";
                showUIInf.pSender = System.Convert.ToUInt32(ShopType.Shop_Diamond);
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showUIInf);
            }
            else if (m_subUnitConfig.Remoce_ID == 4) //购买黄金
            {
                ShowUIInfo showUIInf = new ShowUIInfo();
                showUIInf.UIName = "UIShop";
                showUIInf.pSender = System.Convert.ToUInt32(ShopType.Shop_Gold);
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showUIInf);
            }
        }
    }

    private void OnUnpackBtnClick(GameObject go = null)
    {
        // The tip passes the shortfall into SHOP_33; for a cost of 50 diamonds with 30 held, it
        // passes 20.
        if (m_subUnitConfig.Remoce_ID == 3 && m_subUnitConfig.Remoce_Value > DataUserManager.Singleton().GetUserInfo().DiamondCount)
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP,
               new UITipShowInfo(Localization.Get("UITIP_HINT"), string.Format(Localization.Get("SHOP_33"), m_subUnitConfig.Remoce_Value - DataUserManager.Singleton().GetUserInfo().DiamondCount),
                    new string[] { Localization.Get("COMMON_BUY") }, null,
                    OnUITipButtonClicked2,
                    null, true));
            return;
        }
        
        if (m_subUnitConfig.Remoce_ID == 4 && m_subUnitConfig.Remoce_Value > DataUserManager.Singleton().GetUserInfo().CoinCount)
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP,
               new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("SHOP_21"),
                    new string[] { Localization.Get("COMMON_BUY") }, null,
                    OnUITipButtonClicked2,
                    null, true));
            return;
        }

        // When the balance is enough, a confirmation with the cost and currency name is shown, and
        // OnUITipButtonClicked1 handles the answer.
        string str = Localization.Get("PART_49");
        str = string.Format(str, m_subUnitConfig.Remoce_Value, ShopDataManager.getCurrcyName((ResourceType)m_subUnitConfig.Remoce_ID));
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP,
                new UITipShowInfo(Localization.Get("UITIP_HINT"), str,
                    new string[] { Localization.Get("PART_50") }, null,
                     OnUITipButtonClicked1,
                    null, true));
    }

    private void OnUITipButtonClicked1(int index, System.Object obj = null)
    {
        LogManager.Log("点击了按钮" + index);
        if (index == 0)//确定
        {
            SoundManager.Singleton().m_SoundEffect.Play("Button_downgrade");
            {
                // A negative slot ID means the warehouse has no free slot, so only a notice is
                // shown.
                int slotID = DataUserManager.Singleton().GetItemDataManager().GetUseSlot();
                if (slotID < 0)
                {
                    SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP,
                         new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("SHOP_1"),
                              new string[] { Localization.Get("UITIP_SUBMIT") }, null));
                    return;
                }
                // Describes a move from the car's parts inventory at this panel's slot to the
                // player's warehouse at the free slot found above.
                zenvodor.protocol.c2ss.ItemUnladeEquip itemUnladeEquip = new zenvodor.protocol.c2ss.ItemUnladeEquip();
                itemUnladeEquip.src_unit_id = new zenvodor.app.unit.UnitID();
                itemUnladeEquip.src_unit_id.type = zenvodor.app.unit.UnitType.UNITTYPE_CAR;
                itemUnladeEquip.src_unit_id.innerUnion.car.car_idx = m_Father.currentCar.m_Data.m_UniID;
                itemUnladeEquip.scr_group = zenvodor.app.item.ItemGroupID.ITEM_STORAGE_TYPE_INVENTORY_PARTS;
                itemUnladeEquip.scr_index = (ushort)m_Pos;
                itemUnladeEquip.dst_unit_id = new zenvodor.app.unit.UnitID();
                itemUnladeEquip.dst_unit_id.type = zenvodor.app.unit.UnitType.UNITTYPE_PLAYER;
                itemUnladeEquip.dst_unit_id.innerUnion.player.char_idx = DataUserManager.Singleton().GetUserInfo().ID;
                itemUnladeEquip.dst_group = zenvodor.app.item.ItemGroupID.ITEM_STORAGE_TYPE_INVENTORY_WAREHOUSE;
                itemUnladeEquip.dst_index = (ushort)slotID;
                itemUnladeEquip.ToBin();
                
                SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_ITEM_UNEQUIP, itemUnladeEquip);
            }            
        }
    }

    public void InitWithFather(UIUpdateCarInterface Father, uint Pos, GameCarMainUnit Info, bool isUpdate = false, UnitOrderConfigInfo posConfig = null)
    {
        m_PosConfig = posConfig;
        m_Father = Father;
        m_mainUnitInfo = Info;
        // The slot index comes from posConfig.Order - 1, so posConfig must not be null here.
        m_Pos = posConfig.Order - 1;
        m_mainUnitConfig = DataConfigMainUnit.Singleton().getMainUnitConfigInfo(Info.m_ID);
        // With isUpdate false the panel stays unfilled until the next onFinished runs ClickFun.
        ClickFun = fillMainUnit;
        if (isUpdate)
        {
            ClickFun(null);
        }
    }

    private object fillMainUnit(object arg)
    {
        m_Star.gameObject.SetActive(true);
        nameLabel.text = m_mainUnitConfig.UnitName;
        // The tags around the text are NGUI color markup, so the level shows in that color.
        lvLabel.text = "[ffe773]" + m_mainUnitConfig.Level.ToString() + "[-]";
        lvNameLabel.text = "[ffe773]" + Localization.Get("PART_74") + " [-]";
        icon.mainTexture = ResourcesManager.Singleton().LoadIconMainUnitTex(m_mainUnitConfig.Tex);
        icon.MakePixelPerfect();
        // Main units hide the star row and the unpack button, even though the star is turned on at
        // the start.
        m_Star.gameObject.SetActive(false);
        btnUnpack.gameObject.SetActive(false);
        // The icon loads again after 0.2 s through loadIcon, which checks the config for null
        // first.
        Invoke("loadIcon", 0.2f);
        return null;
    }

    private void loadIcon()
    {
        if (m_mainUnitConfig != null)
        {
            icon.mainTexture = ResourcesManager.Singleton().LoadIconMainUnitTex(m_mainUnitConfig.Tex);
            icon.MakePixelPerfect();
        }
    }
    //显示等级更新效果
    public void showLvEff()
    {
        // Cancelling any pending end makes repeated calls restart the full 2-second effect.
        if (IsInvoking("setLvEffEnd"))
            CancelInvoke("setLvEffEnd");
        lvLabelTW.enabled = true;
        Invoke("setLvEffEnd", 2.0f);
        m_lvUpEff.SetActive(true);
    }
    private void setLvEffEnd()
    {
        lvLabelTW.enabled = false;
        // Sets the label scale back to 1, because the scale tween may stop partway.
        lvLabel.transform.localScale = new Vector3(1, 1, 1);
        m_lvUpEff.SetActive(false);
    }

    private object fillSubUnit(object arg)
    {
        // With no item config for the sub unit, the slot is cleared and the unpack button is
        // hidden.
        if (m_subUnitItemConfig == null)
        {
            lvLabel.text = string.Empty;
            nameLabel.text = string.Empty;
            m_Star.gameObject.SetActive(false);
            icon.mainTexture = null;
            btnUnpack.gameObject.SetActive(false);
            return null;
        }
        nameLabel.text = getPartName();
        m_Star.gameObject.SetActive(true);
        lvLabel.text = "[ffe773]" + m_subUnitItemConfig.Level.ToString()+ "[-]";

        lvNameLabel.text = "[ffe773]" + Localization.Get("PART_74") + " [-]";
       icon.mainTexture = m_subUnitItemConfig.mainTexture;
        icon.MakePixelPerfect();
        m_Star.gameObject.SetActive(true);
        m_Star.SetLevel(m_subUnitItemConfig.Stars);
        btnUnpack.gameObject.SetActive(true);
        return null;
    }

    public void InitWithFatherSubUnit(UIUpdateCarInterface Father, uint Pos, GameCarSubUnit Info, bool isUpdate = false, UnitOrderConfigInfo posConfig = null)
    {
        m_PosConfig = posConfig;
        m_Father = Father;
        m_subUnitInfo = Info;
        m_Pos = posConfig.Order - 1;
        // The sub unit config and the item config are both looked up by the same item ID.
        m_subUnitConfig = DataConfigSubUnit.Singleton().getSubUnitConfigInfo(Info.m_ItemID);

        m_subUnitItemConfig = DataConfigItem.Singleton().getItemConfigInfo(Info.m_ItemID);

        ClickFun = fillSubUnit;
        if (isUpdate)
        {
            ClickFun(null);
        }
    }
    private string getPartName(){
        string partName = string.Empty;
        // Slot indexes 0–4 map to localized part names; any other index gives an empty name.
        switch(m_PosConfig.Order-1){
            case 0:
                partName = Localization.Get("SUB_UNIT_1");
                break;
            case 1:
                partName = Localization.Get("SUB_UNIT_2");
                break;
            case 2:
                partName = Localization.Get("SUB_UNIT_3");
                break;
            case 3:
                partName = Localization.Get("SUB_UNIT_4");
                break;
            case 4:
                partName = Localization.Get("SUB_UNIT_5");
                break;
        }
        return partName;
    }
}
