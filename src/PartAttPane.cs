/*
 * Shows one attribute row, putting its name and its old and new float values into labels as text.
 */
using UnityEngine;

public class PartAttPane : MonoBehaviour {

	public UILabel m_attName;
	public UILabel m_attOld;
	public UILabel m_attNew;
	public PartAttPane(){}
	public void setAttValue(string name,float old_val,float new_val)
	{
		m_attName.text = name;
		m_attOld.text = string.Empty+old_val;
		m_attNew.text = string.Empty+new_val;
	}
}
