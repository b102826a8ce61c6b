/*
 * Drives one material slot in a paged list. setInfo hides the slot when given null, and otherwise
 * stores the item and repaints the labels, stars, icon and selection markers. An item whose amount
 * is 0 is drawn grey. Clicking an item with no stock opens a hint tip that points toward the
 * lottery screen instead of calling the shared ClickFun callback.
 */
using UnityEngine;
using zenvodor.protocol;

public class PartItemPane : Controller {


	private int m_Index;
	public RegistFunction ClickFun;
	public UILabel AttributeLabel;
	public UILabel NameLabel;
	public UILabel LvLabel;
	public UIUpdateCarItemStar starPane;
	public PropGridPane propGrid;
	public GameObject selectedFlag;
	public GameObject noSelectedFlag;
	private DataItemInfo m_info;
	private bool m_isSelected;
	private GameCarSubUnit m_subUnitInfo;
	private bool m_isFull;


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
		// Tags the first UIButtonMessage in this object or its children with the slot index, so
		// slot 2 becomes "Button_2".
		gameObject.GetComponentInChildren<UIButtonMessage>().ButtonID = "Button_"+index;
	}
	private void fillInfo()
	{
		if( m_info == null )
		{
			return;
		}
		// The selection markers follow the item's own isSelected state each time the slot is
		// refilled.
		setSelected(m_info.isSelected);

		starPane.SetLevel(m_info.itemConfig.Stars,false,10);
		NameLabel.text = m_info.itemConfig.getColorByQuality()+m_info.itemConfig.Name+"[-]";
		// The swallow-up experience line appears only when that value is positive. Otherwise the
		// label is cleared, so text from an item shown earlier in this slot does not stay.
		if (m_info.itemConfig.FunctionValue (ItemFunctionType.ITEM_FUN_TYPE_SWALLOW_UP_EXP) > 0) {
			AttributeLabel.text = Localization.Get("PART_0",true)+" +"+m_info.itemConfig.FunctionValue(ItemFunctionType.ITEM_FUN_TYPE_SWALLOW_UP_EXP);
		}
		else
		{
			AttributeLabel.text = string.Empty;
		}
		
		propGrid.setInfo(m_info.itemConfig);
		// An amount of zero greys the name, attribute and icon; any other amount restores the
		// fixed light-blue label colour.
		bool isFull = m_info.elem.amount==0;
		if( isFull )
		{
			NameLabel.color = Color.gray;
			AttributeLabel.color = Color.gray;
		} else {
			NameLabel.color = new Color(0.31372549f,0.84705883f,0.97254901f);
			AttributeLabel.color = new Color(0.31372549f,0.84705883f,0.97254901f);
		}
		propGrid.m_icon.SetIsGray(isFull);
	}

	public bool  isFullMater( )
	{
		return m_isFull;
	}
	
	public void OnClickItem()
	{
		// This needs setInfo to have stored non-null data. An amount below one shows a
		// single-button tip and returns before ClickFun is called.
		if( m_info.elem.amount < 1 )
		{
			UITipShowInfo tipInfo = new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("PART_16"), new string[]{Localization.Get("PART_51")}, null, OnUITipButtonClicked3);
			SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP,tipInfo);
			return;
		}

		if( ClickFun != null )
			ClickFun(this);
	}

	private void OnUITipButtonClicked3(int index,object obj = null)
	{
		LogManager.Log("点击了按钮" +index);
		
		// The tip has one button, so index 0 is the usual case; it opens the lottery screen only
		// if LotteryDataManager allows it. Index 1 sends the same screen name wrapped in
		// ShowUIInfo.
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
	/// Keeps the stored flag and the two marker objects in step, so exactly one of selectedFlag and
	/// noSelectedFlag is active.
	/// </summary>
	public void setSelected(bool b)
	{
		m_isSelected = b;
		selectedFlag.gameObject.SetActive(b);
		noSelectedFlag.gameObject.SetActive(!b);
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
