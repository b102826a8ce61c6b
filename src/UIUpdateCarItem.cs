/*
 * Drives one slot button on the car upgrade screen, set up as a main unit, a sub-unit slot or a
 * paint slot. Every init method first clears all unit fields, so ClickItem can tell the mode from
 * which field is non-null and pass matching flags to the parent's ClickItem. A sub-unit slot is
 * open only if the car's SubUnit_OpenArr and SubUnit_Path_Unlock_List allow it and a linked main
 * unit has reached a set level. isOpen stores that main unit and level, and getLockTip uses them
 * to build its hint.
 */
using UnityEngine;

public class UIUpdateCarItem : Controller
{
    public UILabel m_NameLabel;
    public UILabel m_NameLabel_2;
    public UITexture m_Icon;
    public UITexture m_Icon_2;
    private UIUpdateCarInterface m_Father;
	
	[HideInInspector]
    public GameCarMainUnit m_Info;
	[HideInInspector]
    public DataConfigMainUnitInfo m_Config;
	[HideInInspector]
    public uint m_Pos;

    //部件
	[HideInInspector]
    public GameCarSubUnit m_subUnitInfo;
	[HideInInspector]
    public SubUnitConfigInfo m_subUnitConfig;
	[HideInInspector]
    public ItemConfigInfo m_subUnitItemConfig;
	[HideInInspector]
    public UnitOrderConfigInfo m_posConfig;//位置信息
    
    /// <summary>
    /// Both this and openLv are set by isOpen as a side effect and read by getLockTip.
    /// </summary>
    private DataConfigMainUnitInfo mainUnitConfig;//用于显示没开放的解锁信息
    private int openLv;

    public void ClickItem()
    {
        // Main unit mode has m_Config set and sub-unit mode has m_subUnitInfo set; paint mode
        // leaves both null and takes the last branch.
        if (m_Config != null)
        {
            m_Father.ClickItem(this, false, false, false, false, false);
        }
        else if (m_subUnitInfo != null)
        {
            if (!isOpen())
	        {
                m_Father.ClickItem(this, false, false, true, false, false);
	        }
            else
            {
                m_Father.ClickItem(this, false, true, false, true, false);
            }
        }
        else
        {
            m_Father.ClickItem(this, false, false, false, false, true);
        }
        // The button ID is offset by the slot position, e.g. slot 2 gets UnitBtn + 2.
        gameObject.GetComponent<UIButtonMessage>().ButtonID = ButtonID.UIUpdateCar.UnitBtn + m_Pos;
    }

    /// <summary>
    /// 获取未解锁时的提示消息
    /// </summary>
    public string getLockTip()
    {
        string tip;
		// A zero in SubUnit_OpenArr, or an empty unlock list, means this car never opens the slot,
		// so the level-based hint does not apply. Order is 1-based, hence the minus one.
		if(int.Parse(m_Father.currentCar.m_Info.SubUnit_OpenArr[(int)m_posConfig.Order -1]) == 0
            || m_Father.currentCar.m_Info.SubUnit_Path_Unlock_List.Count < 1)
        {
            tip = Localization.Get("PART_41", true);
            tip = tip.Replace("XX", getPartName(m_posConfig.Order - 1));
            return tip;
        }
        // This path needs mainUnitConfig and openLv, which only isOpen sets, so isOpen must have
        // run for this slot first; InitWithFatherSubUnit calls it.
        tip = Localization.Get("PART_39", true);
        tip = tip.Replace("XX", mainUnitConfig.UnitName);
        tip = tip.Replace("YY", openLv.ToString());
        return getPartName(m_posConfig.Order - 1) + tip;
    }

    public string getNoneSubUnitTip()
    {
        var tip = Localization.Get("PART_40", true);
        // Fills XX in PART_40 with the slot's part name.
        tip = tip.Replace("XX", getPartName(m_posConfig.Order - 1));
        return tip;
    }

    /// <summary>
    /// 初始化状态
    /// </summary>
    private void initInfo()
    {
        m_Info = null;
        m_Config = null;
		m_subUnitInfo =null;
        m_subUnitConfig = null;
        m_subUnitItemConfig = null;
        m_posConfig = null;
    }

    /// <summary>
    /// 车辆主要部位
    /// </summary>
    public void InitWithFather(UIUpdateCarInterface Father, uint Pos, GameCarMainUnit Info, UnitOrderConfigInfo posConfig)
    {
        // Clearing first keeps fields from a previous mode out of this one, since ClickItem
        // branches on them.
        initInfo();
        m_posConfig = posConfig;
        m_Father = Father;
        m_Info = Info;
        m_Pos = Pos;
        m_Config = DataConfigMainUnit.Singleton().getMainUnitConfigInfo(Info.m_ID);

        // Fill datas
        m_NameLabel.text = m_Config.UnitName;
        m_NameLabel_2.text = m_Config.UnitName;

        //主要部件左开
        m_Icon.mainTexture = ResourcesManager.Singleton().LoadIconMainUnitTex("main_1_" + (m_posConfig.Order - 1));
        // MakePixelPerfect sizes the widget to the loaded texture; with Order 3 the icons loaded
        // are main_1_2 and main_2.
        m_Icon.MakePixelPerfect();
        ////主要部件右开
        m_Icon_2.mainTexture = ResourcesManager.Singleton().LoadIconMainUnitTex("main_" + (m_posConfig.Order - 1));
        m_Icon_2.MakePixelPerfect();
    }

    /// <summary>
    /// 次要部位
    /// </summary>
    public void InitWithFatherSubUnit(UIUpdateCarInterface Father, uint Pos, GameCarSubUnit Info, UnitOrderConfigInfo posConfig)
    {
        initInfo();
        m_posConfig = posConfig;
        m_Father = Father;
        m_subUnitInfo = Info;
        m_Pos = Pos;
        // Both lookups use the fitted item's ID; a null item config is treated below as an empty
        // slot.
        m_subUnitConfig = DataConfigSubUnit.Singleton().getSubUnitConfigInfo(Info.m_ItemID);
        m_subUnitItemConfig = DataConfigItem.Singleton().getItemConfigInfo(Info.m_ItemID);

        // Fill datas
        m_NameLabel.text = getPartName(m_posConfig.Order - 1);
        m_NameLabel_2.text = getPartName(m_posConfig.Order - 1);
        // A closed slot shows the lock icon and an open slot without an item shows the plus icon;
        // either way the second icon is cleared and setup stops there.
        if (!isOpen())
        {
            m_Icon.mainTexture = ResourcesManager.Singleton().LoadIconMainUnitTex("lock");
            m_Icon.MakePixelPerfect();
            m_Icon_2.mainTexture = null;
            return;
        }
        if (m_subUnitItemConfig == null)
        {
            m_Icon.mainTexture = ResourcesManager.Singleton().LoadIconMainUnitTex("plus");
            m_Icon.MakePixelPerfect();
            m_Icon_2.mainTexture = null;
            return;
        }

        //次级部件左开
        m_Icon.mainTexture = ResourcesManager.Singleton().LoadIconMainUnitTex("sub_1_" + (m_posConfig.Order - 1));
        m_Icon.MakePixelPerfect();
        ////次级部件右开
        m_Icon_2.mainTexture = ResourcesManager.Singleton().LoadIconMainUnitTex("sub_" + (m_posConfig.Order - 1));
        m_Icon_2.MakePixelPerfect();
    }

    /// <summary>
    /// 是否开放
    /// </summary>
    public bool isOpen()
    {
        // Only calls that pass both early returns refresh mainUnitConfig and openLv.
        if (int.Parse(m_Father.currentCar.m_Info.SubUnit_OpenArr[(int)m_posConfig.Order - 1]) == 0)
        {
            return false;
        }
        if (m_Father.currentCar.m_Info.SubUnit_Path_Unlock_List.Count < 1)
        {
            return false;
        }
        // The unlock entry is a string array in which element 1 is a 1-based index into the car's
        // main units and element 2 is the level needed. E.g. values 2 and 5 open the slot once the
        // second main unit's config Level reaches 5.
        var openParam = m_Father.currentCar.m_Info.SubUnit_Path_Unlock_List[(int)m_posConfig.Order - 1];
        mainUnitConfig = DataConfigMainUnit.Singleton().getMainUnitConfigInfo(m_Father.currentCar.m_Data.m_MainUnit[int.Parse(openParam[1]) - 1].m_ID);
        openLv = int.Parse(openParam[2]);
        if (mainUnitConfig.Level >= openLv)
            return true;
        else
            return false;
    }

    #region tools

    public static string getPartName(uint pos)
    {
        string partName = string.Empty;
        // Positions 0 to 4 map to SUB_UNIT_1 to SUB_UNIT_5; any other position gives an empty
        // string.
        switch (pos)
        {
            case 0:
                partName = Localization.Get("SUB_UNIT_1", true);
                break;
            case 1:
                partName = Localization.Get("SUB_UNIT_2", true);
                break;
            case 2:
                partName = Localization.Get("SUB_UNIT_3", true);
                break;
            case 3:
                partName = Localization.Get("SUB_UNIT_4", true);
                break;
            case 4:
                partName = Localization.Get("SUB_UNIT_5", true);
                break;
            default:
                break;
        }
        return partName;
    }

    #endregion tools

    /// <summary>
    /// 涂装界面适配
    /// </summary>
    public void InitWithFatherPaint(UIUpdateCarInterface Father, uint Pos)
    {
        initInfo();
        m_Father = Father;
        m_Pos = Pos;

        // Fill datas
        m_NameLabel.text = getPaintName();
        m_NameLabel_2.text = getPaintName();

        //部件左开
        m_Icon.mainTexture = ResourcesManager.Singleton().LoadIconMainUnitTex("paint_1_"  + m_Pos);
        // Paint slots use m_Pos directly in icon names, not Order minus one, e.g. paint_1_3 and
        // paint_3 for slot 3.
        m_Icon.MakePixelPerfect();

        ////部件右开
        m_Icon_2.mainTexture = ResourcesManager.Singleton().LoadIconMainUnitTex("paint_" + m_Pos);
        m_Icon_2.MakePixelPerfect();
    }

    private string getPaintName()
    {
        string partName=string.Empty;
        // Slots 1 to 5 map to CAR_PAINT_1 to CAR_PAINT_5 and slot 0 to PART_92; any other slot
        // gives an empty string.
        switch (m_Pos)
        {
            case 1:
                partName = Localization.Get("CAR_PAINT_1", true);
                break;
            case 2:
                partName = Localization.Get("CAR_PAINT_2", true);
                break;
            case 3:
                partName = Localization.Get("CAR_PAINT_3", true);
                break;
            case 4:
                partName = Localization.Get("CAR_PAINT_4", true);
                break;
            case 5:
                partName = Localization.Get("CAR_PAINT_5", true);
                break;
            case 0:
                partName = Localization.Get("PART_92", true);
                break;
            default:
                break;
        }
        return partName;
    }
}
