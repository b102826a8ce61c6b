/*
 * Shows one decal icon with a selection flag. The first click on an unselected item marks it and
 * reports its side and decal id through callBackFun.
 */
using UnityEngine;
using zenvodor.protocol;

public class UITextureItem:MonoBehaviour
{
	public UITexture m_bg;
	public UISprite m_selectFlag;
	public bool isSelected = false;
	public RegistFunction callBackFun;
	public CarGraphConfigInfo m_info;
	public Alin_Type m_type;
	void Start()
	{
		m_selectFlag.gameObject.SetActive(false);
	}
	
	public void setInfo(CarGraphConfigInfo info, Alin_Type type, uint selectedId = 0)
	{
		m_info = info;
		m_type = type;
		
		if(info!=null){
			// Only the item whose ID equals selectedId shows the flag.
			setSelected(selectedId == info.ID);
			m_bg.mainTexture = ResourcesManager.Singleton().LoadIconGraphTex(m_info.Icon);
			m_bg.MakePixelPerfect();
		}
		// A null info hides the item and leaves its previous icon in place.
		this.gameObject.SetActive(info!=null);
	}
	
	public void setSelected(bool b = false)
	{
		isSelected = b;
		m_selectFlag.gameObject.SetActive(isSelected);
	}
	
	public void ClickItem()
	{
		LogManager.Log("color item clicked!");
		// Clicking an already selected item does nothing, so a repeated click does not report
		// again.
		if(isSelected)
			return;
		isSelected = !isSelected;
		m_selectFlag.gameObject.SetActive(isSelected);
		if(callBackFun!=null)
		{
			CallBackInfo info = new CallBackInfo();
			info.m_type = m_type;
			info.m_id = m_info.ID;
			callBackFun(info);
		}
	}
}
