/*
 * Shows one colour swatch tinted from its config's RGB, with a selection flag. The first click on
 * an unselected swatch marks it and reports its side and colour id through callBackFun.
 */
using UnityEngine;
using zenvodor.protocol;

public class UIColorItem:MonoBehaviour {
	public UISprite m_bg;
	public UISprite m_selectFlag;
	public bool isSelected = false;
	public RegistFunction callBackFun;
	public void ClickItem()
	{
		// Clicking an already selected swatch does nothing, so repeated clicks send nothing. Other
		// swatches are cleared only when the pane refills the grid.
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
	public CarColorConfigInfo m_info;
	public Alin_Type m_type;
	void Start()
	{
		m_selectFlag.gameObject.SetActive(isSelected);
	}
	private void setColor(ColorRGB rgb)
	{
		// Converts 0–255 channels to 0–1. For example, R 128 becomes about 0.502.
		m_bg.color = new Color((float)rgb.R/255,(float)rgb.G/255,(float)rgb.B/255,1f);
	}
	
	public void setInfo(CarColorConfigInfo info,Alin_Type type,uint selectedId = 0)
	{
		m_info = info;
		m_type = type;
		
		if(info!=null){
			setColor(info.color);
			setSelected(selectedId == info.ID);
		}
		// A null info hides the swatch and keeps its previous colour and selection.
		this.gameObject.SetActive(info!=null);
	}
	
	public void setSelected(bool b = false)
	{
		isSelected = b;
		m_selectFlag.gameObject.SetActive(isSelected);
	}
}
