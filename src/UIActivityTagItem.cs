/*
 * One tab of an activity tab bar built on a UIToggle. ShowTag sets the label, the id and the
 * object the toggle activates. OnChange calls m_change_fun on every call, and m_activation_fun
 * only when this toggle ends up selected.
 */
using UnityEngine;

public class UIActivityTagItem : MonoBehaviour {

	public UILabel m_txt;
	public UISprite m_flag;
	public UITexture m_icon;
	public RegistFunction m_activation_fun = null;

	public RegistFunction m_change_fun = null;
	
	public UIToggle m_uiTog;
	
	public int tagID;//模块id

	// Use this for initialization
	void Start () 
	{	
 		m_uiTog.GetComponentInChildren<UILabel>().color = ColorID.TAG_SELECTED;
		
		// optionCanBeNone lets the toggle group have no tab selected.
		m_uiTog.optionCanBeNone = true;
		m_uiTog.canCancelSelect = false;
	}

	public void ShowTag(UITagInfo info)
    {
		tagLabel = info.txt;
		tagID = info.id;
    	// Needs a UIToggledObjects child whose activate list has at least one slot; that slot is
    	// overwritten with this tab's content.
    	GetComponentInChildren<UIToggledObjects>().activate[0] = info.content;
    }
	
	//标签上的文字
	public string tagLabel
	{
		get{return m_txt.text;}
		set{m_txt.text = value;}
	}
	
	//Toggle管理组
	public int group
	{
		get{return m_uiTog.group;}
		set{m_uiTog.group = value;}
	}

	//是否被选中
	public bool select
	{
		get{return m_uiTog.value;}
		set{m_uiTog.value = value;}
	}
	
	//按键被点击
	public void OnChange()
	{	
		if(m_change_fun != null)
		{	
			m_change_fun(this);	
		}
		
		UILabel lab = UIToggle.current.GetComponentInChildren<UILabel>();
		if(lab != null)
        {
    		lab.color = ColorID.TAG_SELECTED;
        }
		
		if(m_uiTog.value)
		{	
			UILabel m_lab = m_uiTog.GetComponentInChildren<UILabel>();
			if(m_lab != null)
	        {
	    		m_lab.color = ColorID.TAG_SELECTED;
	        }
			
			if(m_activation_fun != null)
			{	
				m_activation_fun(this);	
			}
		}
	}	
}
