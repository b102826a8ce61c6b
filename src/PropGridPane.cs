/*
 * Holds the item config behind an icon cell. setInfo stores the config and shows its texture at
 * native pixel size. clickItem opens the item info box with that config as the sender.
 */
using UnityEngine;
using zenvodor.protocol;

public class PropGridPane : Controller 
{

	private ItemConfigInfo m_itemConfig;
	public UITexture m_icon;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	public void setInfo( ItemConfigInfo info )
	{
		m_itemConfig = info;
		fillInfo();
	}

	private void fillInfo()
	{
		// A null config leaves the current icon texture as it was.
		if( m_itemConfig == null || m_itemConfig == null )
			return;
		m_icon.mainTexture = m_itemConfig.mainTexture;
		m_icon.MakePixelPerfect();

	}
	public ItemConfigInfo getInfo()
	{
		return m_itemConfig;
	}
	public void clickItem(){
		if( m_itemConfig == null )
			return;
		ShowUIInfo info = new ShowUIInfo();
		info.UIName = "UIItemInfoBox";
		info.pSender = m_itemConfig;
		SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI,info);
	}
}
