/*
 * Edits the paint of one car slot, m_pos, through a left list view and a right list view. Slot 0
 * shows two body-colour lists; every other slot shows a decal list beside a decal-colour list.
 * Item clicks come back through clickItemBack, which records the choice in m_changeList and
 * previews it on the current car. clickPaintBtn then keeps only the entries that differ from the
 * car's saved paint and opens the detail pane with them. A rule index encodes TypeId*100000 +
 * pos*1000 + id, and the id is recovered with % 1000.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using zenvodor.protocol;
using static zenvodor.protocol.ss2c;
using static zenvodor.protocol.c2ss;

public class UICarPaintPane : Controller
{
	public UILabel m_leftTitle;
	public UILabel m_rightTitle;
	public UICarPaintListView m_leftView;
	public UICarPaintListView m_rightView;
	public GameObject m_upBtn;
	public GameObject m_downBtn;
	/// <summary>
	/// Set by RefreshCarPaintPanel. getElem and clickItemBack read it, so the panel must be
	/// refreshed before any item is clicked.
	/// </summary>
	private GameCarParameter m_carInfo;
	private uint m_pos;
	private CarPaintConfigInfo m_paintConfig_1;
	private CarPaintConfigInfo m_paintConfig_2;
	private SRaceCarColorGroup colorInfo;
	/// <summary>
	/// Holds one entry per paint position. An entry is created on the first getElem for that
	/// position and lives until clearChangeList, so edits survive a switch to another slot.
	/// </summary>
	private List<PaintRaceCarElemInfo> m_changeList = new List<PaintRaceCarElemInfo>();
	
	void Awake()
	{
		// Both views share the same handlers, and m_alin_type tells clickItemBack which side
		// reported a click.
		m_leftView.callBackFun = clickItemBack;
		m_leftView.PageBackFun = setBtnsShow;
		m_leftView.m_alin_type = Alin_Type.Alin_Type_Left;
		m_rightView.callBackFun = clickItemBack;
		m_rightView.PageBackFun = setBtnsShow;
		m_rightView.m_alin_type = Alin_Type.Alin_Type_Right;
	}
	
	void Start()
	{
	
	}
	
	/// <summary>
	/// The down button shows if either view has a later page, and the up button shows if either
	/// view is past its first page. Returns null to match the RegistFunction signature.
	/// </summary>
	private object setBtnsShow(object type = null)
	{
		bool bret = (this.m_leftView.currentPage < this.m_leftView.gridCount-1)||(this.m_rightView.currentPage < this.m_rightView.gridCount-1);
		this.m_downBtn.SetActive(bret);
		bret = (this.m_leftView.currentPage > 0)||(this.m_rightView.currentPage > 0);
		this.m_upBtn.SetActive(bret);
		return null;
	}
	
	public void clickUpBtn()
	{
		LogManager.Log("up btn clicked!");
		// Pages both views together, so their page indexes stay aligned.
		m_leftView.pageOn(false);
		m_rightView.pageOn(false);
		this.setBtnsShow();
	}
	
	public void clickDownBtn()
	{
		LogManager.Log("down btn clicked!");
		m_leftView.pageOn(true);
		m_rightView.pageOn(true);
		this.setBtnsShow();
	}
	
	public void clearChangeList()
	{
		m_changeList.Clear();
	}
	
	/// <summary>
	/// Slot 0 loads the configs for path types 1 and 2 as two colour lists. Any other slot loads
	/// the config for path type Pos+2 once, for both its decal ids and its decal colours.
	/// </summary>
	public void RefreshCarPaintPanel(GameCarParameter carInfo,uint Pos)
	{
		m_carInfo = carInfo;
		m_pos = Pos;
		ArrayList list_left;
		ArrayList list_right;
		int type;
		uint leftSelectId = 0;
		uint rightSelectId = 0;
		if(Pos == 0){
			type = 1;
			m_paintConfig_1 = DataConfigCarPaint.Singleton().getInfoByCarIdAndPathType(m_carInfo.m_Info.TypeId,Pos+1);
			m_paintConfig_2 = DataConfigCarPaint.Singleton().getInfoByCarIdAndPathType(m_carInfo.m_Info.TypeId,Pos+2);
			list_left = getColorInfoList(m_paintConfig_1.Body_RGB_list);
			list_right = getColorInfoList(m_paintConfig_2.Body_RGB_list);
			
			colorInfo = m_carInfo.m_Data.getPaintInfo(1);
			
			PaintRaceCarElemInfo elem = getElem(Alin_Type.Alin_Type_Left);
			// For example, TypeId 12, pos 1 and colour 7 give 1200000 + 1000 + 7 = 1201007, and
			// 1201007 % 1000 = 7.
			leftSelectId = elem.color_rule_idx%1000;
			elem = getElem(Alin_Type.Alin_Type_Right);
			rightSelectId = elem.color_rule_idx%1000;
			m_leftTitle.text = CarPaintHelper.getPaintName(1);
			
			m_rightTitle.text = CarPaintHelper.getPaintName(2);
		}else{
			type = 2;
			m_paintConfig_1 = m_paintConfig_2 = DataConfigCarPaint.Singleton().getInfoByCarIdAndPathType(m_carInfo.m_Info.TypeId,Pos+2);
			list_left = getGraphInfolist(m_paintConfig_1.Graph_ID_list);
			list_right = getColorInfoList(m_paintConfig_2.Graph_RGB_list);
			
			colorInfo = m_carInfo.m_Data.getPaintInfo((int)Pos+2);
			
			PaintRaceCarElemInfo elem = getElem(Alin_Type.Alin_Type_Left);
			leftSelectId = elem.decals_rule_idx%1000;
			elem = getElem(Alin_Type.Alin_Type_Right);
			rightSelectId = elem.color_rule_idx%1000;
			
			m_leftTitle.text = CarPaintHelper.getPaintName((int)Pos+2);
			m_rightTitle.text = Localization.Get("PART_42",true);
		}
		// The left view gets type 1 (colour) or type 2 (texture). The right view is always a
		// colour list.
		m_leftView.setInfo(list_left,true,type,leftSelectId);
		m_rightView.setInfo(list_right,false,1,rightSelectId);
		setBtnsShow();
	}
	
	/// <summary>
	/// Parses each string as a colour id and drops ids that have no config entry. uint.Parse throws
	/// on text that is not a number.
	/// </summary>
	private ArrayList getColorInfoList(string[] arr)
	{
		ArrayList list = new ArrayList();
		CarColorConfigInfo info;
		uint colorID;
		for(int i = 0;i<arr.Length;i++)
		{
			colorID = uint.Parse(arr[i]);
			info = DataConfigCarPaintColor.Singleton().getConfigInfo(colorID) ; 
			if(info!=null)
				list.Add(info);
		}
		return list;
	}
	
	/// <summary>
	/// Keeps only the decals the user has unlocked, read from a byte flag array at byte id/8, bit
	/// id%8. For example, id 19 gives byte 2 and bit 3, so the mask is 8.
	/// </summary>
	private ArrayList getGraphInfolist(string[] arr)
	{
		ArrayList list = new ArrayList();
		uint id;
		uint index;
		uint bitNum;
		byte flagNum;
		for(int i = 0;i<arr.Length;i++)
		{
			id = uint.Parse(arr[i]);
			//配置的id
			index = id/8;
			//id/8,后取余数判断是否打开
			bitNum = id%8;
			// 2 to the power of the bit number equals 1 << bit.
			bitNum = (uint)Math.Pow(2d,(double)bitNum);
			
			flagNum = DataUserManager.Singleton().GetUserInfo().decalsFlagData.flagList[index];
			
			if((flagNum&bitNum)>0){
				CarGraphConfigInfo configInfo =dataConfigCarPaintGraph.Singleton().getConfigInfo(id);
				if(configInfo!=null)
					list.Add(configInfo);
			}
			
		}
		return list;
	}	
	
	
	/// <summary>
	/// Returns this side's pending entry if one exists. Otherwise builds an entry from the car's
	/// saved paint and appends it. Positions 1 and 2 take their body colour from color_1 and
	/// color_2 respectively. Positions 3 and above take the decal from color_1 and the decal colour
	/// from color_2. A saved value of 0 gives rule index 0.
	/// </summary>
	private PaintRaceCarElemInfo getElem(Alin_Type type = Alin_Type.Alin_Type_Left)
	{
		uint pos = getPos(type);
		PaintRaceCarElemInfo elem;
		for(int i = 0;i<m_changeList.Count;i++)
		{
			elem = m_changeList[i];
			if(elem.pos == pos)
				return elem;
		}
		SRaceCarColorGroup info = this.m_carInfo.m_Data.getPaintInfo((int)pos);
		elem = new PaintRaceCarElemInfo();
		elem.pos = (byte)pos;
		if(pos<3){
			if(pos == 1){
				if(info.color_1 > 0)
					elem.color_rule_idx = m_carInfo.m_Info.TypeId*100000+pos*1000+info.color_1;
				else
					elem.color_rule_idx = 0;
			}else{
				if(info.color_2 > 0)
					elem.color_rule_idx = m_carInfo.m_Info.TypeId*100000+pos*1000+info.color_2;
				else
					elem.color_rule_idx = 0;
			}
			elem.decals_rule_idx = 0;
		}else{
			if(info.color_1 > 0)
				elem.decals_rule_idx = m_carInfo.m_Info.TypeId*100000+pos*1000+info.color_1;
			else
				elem.decals_rule_idx = 0;
			if(info.color_2 >0)
				elem.color_rule_idx = m_carInfo.m_Info.TypeId*100000+pos*1000+info.color_2;
			else
				elem.color_rule_idx = 0;
		}
		m_changeList.Add(elem);
		return elem;
	}
	
	/// <summary>
	/// Maps the slot and side to a paint position. Slot 0 gives 1 for the left side and 2 for the
	/// right. Slots 1 to 4 give 3 to 6 for both sides, and any other slot gives 0.
	/// </summary>
	private uint getPos(Alin_Type type = Alin_Type.Alin_Type_Left)
	{
		uint pos =0;
		switch(this.m_pos){
		case 0:
			if(type == Alin_Type.Alin_Type_Left)
				pos = 1;
			else
				pos = 2;
			break;
		case 1:
			pos = 3;
			break;
		case 2:
			pos = 4;
			break;
		case 3:
			pos = 5;
			break;
		case 4:
			pos = 6;
			break;
		}
		return pos;
	}

	public void clickPaintBtn()
	{
		LogManager.Log("paint btn clicked!");
		CarPaintPaneInfo paneInfo = new CarPaintPaneInfo();
		paneInfo.m_carInfo = m_carInfo;
		paneInfo.infoList = this.getChangedList();
		// With nothing changed, shows a tip and does not open the detail pane.
		if(paneInfo.infoList.Count <=0)
		{
			this.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP,new UITipShowInfo(Localization.Get("UITIP_HINT",true),Localization.Get("UITIP_CAR_PAINT_NO_CHANGE_TIPS",true),new String[]{Localization.Get("UITIP_SUBMIT",true)}));
			return;
		}
		ShowUIInfo info = new ShowUIInfo();
		info.UIName = "UICarPaintDetailPane";
		info.pSender = paneInfo;
		this.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI,info);

	}
	
	/// <summary>
	/// Compares the low three digits of each pending entry with the saved values, using the same
	/// field layout as getElem. Entries that getElem created without a later click match the saved
	/// values and are dropped.
	/// </summary>
	private List<PaintRaceCarElemInfo> getChangedList()
	{
		List<PaintRaceCarElemInfo> newList = new List<PaintRaceCarElemInfo>();
		PaintRaceCarElemInfo elem;
		SRaceCarColorGroup info;
		for(int i =0;i<this.m_changeList.Count;i++)
		{
			elem = this.m_changeList[i];
			info = m_carInfo.m_Data.getPaintInfo(elem.pos);
			if(elem.pos<3){
				if(elem.pos == 1)
				{
					if(elem.color_rule_idx%1000 != info.color_1)
						newList.Add(elem);
				}else{
					if(elem.color_rule_idx%1000 != info.color_2)
						newList.Add(elem);
				}
			}else{
				if((elem.color_rule_idx%1000 != info.color_2)||(elem.decals_rule_idx%1000 != info.color_1))
					newList.Add(elem);
			}
		}
		return newList;
	}
	
	/// <summary>
	/// Slot 0: either side sets a body colour, clears the decal and previews that colour alone.
	/// Other slots: the left side sets the decal and the right side sets its colour, and the
	/// preview receives both current ids.
	/// </summary>
	private object clickItemBack(object type)
	{
		CallBackInfo info = type as CallBackInfo;
		if(info!=null){
			uint pos = getPos(info.m_type);
			PaintRaceCarElemInfo elem = getElem(info.m_type);
			if(m_pos == 0){
			
				if(info.m_type == Alin_Type.Alin_Type_Left)
				{
					elem.color_rule_idx = m_carInfo.m_Info.TypeId*100000+pos*1000+info.m_id;
					elem.decals_rule_idx = 0;
					// Refills that view's pages, so the newly clicked item shows as selected and
					// the others are cleared.
					m_leftView.setSelectID(info.m_id);
					UICarPort.Singleton().GetCurrentCar().mCarPlant.SetTattooWithPos((int)pos, info.m_id, 0);
				}else
				{
					elem.color_rule_idx = m_carInfo.m_Info.TypeId*100000+pos*1000+info.m_id;
					elem.decals_rule_idx = 0;
					m_rightView.setSelectID(info.m_id);
					UICarPort.Singleton().GetCurrentCar().mCarPlant.SetTattooWithPos((int)pos, info.m_id, 0);
				}
			}else{
				if(info.m_type == Alin_Type.Alin_Type_Left)
				{
					elem.decals_rule_idx = m_carInfo.m_Info.TypeId*100000+pos*1000+info.m_id;
					m_leftView.setSelectID(info.m_id);
				}else
				{
					elem.color_rule_idx = m_carInfo.m_Info.TypeId*100000+pos*1000+info.m_id;
					m_rightView.setSelectID(info.m_id);
				}
				UICarPort.Singleton().GetCurrentCar().mCarPlant.SetTattooWithPos((int)pos, elem.color_rule_idx % 1000, elem.decals_rule_idx % 1000);
			}
		}
		return null;
	}
	
}


/// <summary>
/// Sent from an item to the pane to say which side was clicked and which config id it carries.
/// </summary>
public class CallBackInfo
{
	public Alin_Type m_type;
	public uint m_id;
}
