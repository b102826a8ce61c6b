/*
 * One selectable icon of UIChooseControl that shows either its enabled or its disabled object. A
 * click forwards the icon to the panel set by InitWithFather, which must be called first.
 */
using UnityEngine;
using Protocol = zenvodor.protocol;

public class UIChooseControl_Icon : MonoBehaviour 
{
	public GameObject mEnable;
	public GameObject mDisable;
	
	private UIChooseControl m_Father;
	
	public void InitWithFather(UIChooseControl Father)
	{
		m_Father = Father;
	}
	
	public void SetIsSelect(bool IsSelect)
	{
		if(IsSelect)
		{
			mEnable.SetActive(true);
			mDisable.SetActive(false);
		}
		else
		{
			mEnable.SetActive(false);
			mDisable.SetActive(true);
		}
	}
	
	private void ClickIcon()
	{
		m_Father.ClickSwitch(this);
	}
}
