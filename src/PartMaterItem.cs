/*
 * Fills a material entry from an item config: the name and source text go into labels, and the
 * icon goes through the prop grid.
 */
using UnityEngine;
using zenvodor.protocol;

public class PartMaterItem : MonoBehaviour {


	public UILabel m_name_tf;
	public UILabel m_intro_tf;
	public PropGridPane m_prop_grid;

	public void fillInfo(ItemConfigInfo info)
	{
		m_name_tf.text = info.Name;
		m_intro_tf.text = info.sourceIntro;
		m_prop_grid.setInfo(info);
	}
}
