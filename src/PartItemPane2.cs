/*
 * A variant of the material slot that also prints the owned amount and, for the star-up paper
 * item, the count required. setInfo stores both the item and the car sub-unit, and fillInfo reads
 * both: the sub-unit's StarsUp_Paper_ID decides whether NeedLabel is filled. When stock is empty,
 * all three labels and the icon turn grey. Clicking such an item opens a hint whose text depends
 * on whether the item grants swallow-up experience. Any other click is passed to ClickFun.
 */
using UnityEngine;
using zenvodor.protocol;

public class PartItemPane2 : Controller {


	private int m_Index;
	public RegistFunction ClickFun;
	public UILabel AttributeLabel;
	public UILabel NeedLabel;
	public UILabel NameLabel;
	public UILabel LvLabel;
	public PropGridPane propGrid;
	public GameObject selectedFlag;
	private DataItemInfo m_info;
	private bool m_isSelected;
	private GameCarSubUnit m_subUnitInfo;
	private bool m_isFull;


	/// <summary>
	/// Whenever info is non-null, subUnitInfo must be non-null too, because fillInfo reads its unit
	/// info to compare the paper ID.
	/// </summary>
	public void setInfo(DataItemInfo info, GameCarSubUnit subUnitInfo)
	{
		if( info == null )
		{
			gameObject.SetActive(false);
			return;
		}
		else
		{
			gameObject.SetActive(true);
		}
		
		m_subUnitInfo = subUnitInfo;
		m_info = info;
		fillInfo();
	}
	public void setButtonId(int index)
	{
		gameObject.GetComponentInChildren<UIButtonMessage>().ButtonID = "Button_"+index;
	}
	private void fillInfo()
	{
		if( m_info == null )
		{
			return;
		}
		setSelected(m_info.isSelected);

		NameLabel.text = m_info.itemConfig.getColorByQuality()+m_info.itemConfig.Name+"[-]";
		// Example: experience 50 and amount 3 give the PART_0 text with " +50", two spaces, then
		// the PART_58 text with " 3". Without experience, only the amount part is shown.
		if (m_info.itemConfig.FunctionValue (ItemFunctionType.ITEM_FUN_TYPE_SWALLOW_UP_EXP) > 0) {
			AttributeLabel.text = Localization.Get("PART_0",true)+" +"+m_info.itemConfig.FunctionValue(ItemFunctionType.ITEM_FUN_TYPE_SWALLOW_UP_EXP) + 
				"  " + Localization.Get("PART_58",true)+" "+m_info.elem.amount;
		}
		else
		{
			AttributeLabel.text = Localization.Get("PART_58",true)+" "+m_info.elem.amount;
		}
		// NeedLabel shows the required paper count only for the item whose ID matches the
		// sub-unit's star-up paper ID. For any other item it is cleared, so a reused slot does not
		// keep old text.
		if (m_info.itemConfig.ID == m_subUnitInfo.m_UnitInfo.StarsUp_Paper_ID) {
			NeedLabel.text = Localization.Get("PART_59",true)+" "+m_subUnitInfo.m_UnitInfo.StarsUp_Paper_Value;
		}
		else
		{
			NeedLabel.text = string.Empty;
		}
		propGrid.setInfo(m_info.itemConfig);
		// An amount of zero greys all three labels and the icon; any other amount uses the fixed
		// light-blue colour.
		bool isFull = m_info.elem.amount==0;
		if( isFull )
		{
			NameLabel.color = Color.gray;
			AttributeLabel.color = Color.gray;
			NeedLabel.color = Color.gray;
		} else {
			NameLabel.color = new Color(0.31372549f,0.84705883f,0.97254901f);
			AttributeLabel.color = new Color(0.31372549f,0.84705883f,0.97254901f);
			NeedLabel.color = new Color(0.31372549f,0.84705883f,0.97254901f);
		}
		propGrid.m_icon.SetIsGray(isFull);
	}

	public bool  isFullMater( )
	{
		return m_isFull;
	}
	
	public void OnClickItem()
	{
		if( m_info.elem.amount < 1 )
		{
			string tipstr;
			// The hint uses PART_2 for items that grant swallow-up experience and PART_16 for all
			// others.
			if (m_info.itemConfig.FunctionValue (ItemFunctionType.ITEM_FUN_TYPE_SWALLOW_UP_EXP) > 0) {
				tipstr = Localization.Get("PART_2");
			}
			else
			{
				tipstr = Localization.Get("PART_16");
			}
			UITipShowInfo tipInfo2 = new UITipShowInfo(Localization.Get("UITIP_HINT"), tipstr, new string[]{Localization.Get("PART_51")}, null, OnUITipButtonClicked3);
			SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP,tipInfo2);
			return;
		}

		if( ClickFun != null )
			ClickFun(this);
	}

	private void OnUITipButtonClicked3(int index,object obj = null)
	{
		LogManager.Log("点击了按钮" +index);
		
		// Index 0 is the tip's single button and opens the lottery screen if LotteryDataManager
		// allows it. Index 1 sends the screen name wrapped in ShowUIInfo.
		if(index == 0)
		{
			if(LotteryDataManager.instance.CanOpenLottery(true))
			{
				SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI,"UILottery2");
			}
		}
		else if(index == 1)
		{
			ShowUIInfo value = new ShowUIInfo();
			value.UIName = "UILottery2";
			SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI,value);
		}
	}

	/// <summary>
	/// Unlike PartItemPane, there is only one marker object, and it is active while the slot is
	/// selected.
	/// </summary>
	public void setSelected(bool b)
	{
		m_isSelected = b;
		selectedFlag.gameObject.SetActive(b);
	}
	public bool isSelected
	{
		get { 
			return m_isSelected;
		}
	}
	public DataItemInfo info
	{
		get{ return m_info; }
	}

}
