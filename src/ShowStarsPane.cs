/*
 * Draws a row of stars by cloning a template sprite. setStarCount destroys the earlier clones,
 * then creates one clone per star at the x positions from GetCurrentToggPos_X. An m_Align of 0
 * centres the row, 1 extends it to the right, and any other value extends it to the left, with
 * m_spin between neighbours.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ShowStarsPane : MonoBehaviour {
	public int m_Align;
	public UISprite m_star;
	
	private List<GameObject> stars = new List<GameObject>();
	private int m_starCount;
	
	public float m_spin = 45;	//星与星之间的间隔
	public Vector3 m_scale = new Vector3(0.6f,0.6f,0.6f);
	public void setStarCount( int count )
	{
		m_starCount = count;
		showStars();
	}
	private void showStars()
	{
		if( stars.Count > 0 )
		{
			foreach(GameObject flag in stars)
			{
				GameObject.Destroy(flag.gameObject);
			}
			stars.Clear();
		}
		// A count below one only clears the row.
		if( m_starCount < 1 )
			return;
		
		List<float> x_list = GetCurrentToggPos_X();
		for(int i=1;i<=m_starCount;i++)
		{
			GameObject star = GameObject.Instantiate(m_star.gameObject) as GameObject;
			star.SetActive(true);
			star.layer = m_star.gameObject.layer;
			star.transform.parent = this.transform;
			star.transform.localScale = m_scale;
			// Names are zero-padded below ten, for example star_03 and star_12.
			if(i < 10)
			{
				star.name = "star_0" + i;
			}
			else
			{
				star.name = "star_" + i;
			}
			star.transform.localPosition = new Vector3( x_list[i-1] , 0 , 0 );
			stars.Add(star);
		}	
		
	}
	///
	/// 根据当前星的级别和总的星的个数算出每个星在父容器的位置
	/// 
	private List<float> GetCurrentToggPos_X()
	{
		List<float> p_x = new List<float>();
		// Centring example with a spin of 45: four stars sort to -67.5, -22.5, 22.5 and 67.5, and
		// three stars give -45, 0 and 45.
		bool isDouble = m_starCount % 2 == 0 ? true : false;
		float offsetx = 0.0f;
		for(int i = 1 ; i <= m_starCount    ; i++ )
		{
			if(m_Align == 0)
			{
				if(isDouble)
				{ 
					if(i%2==0)
					{
						offsetx = (i/2-1)*m_spin + m_spin/2;
					}
					else
					{
						offsetx = -(m_spin/2 + ((i+1)/2-1)*m_spin);
					}
				}
				else
				{
					if(i%2==0)
					{ 
						offsetx = i/2*m_spin;	
					}
					else
					{
						offsetx = -(i-1)/2*m_spin;
					}		
				}
			}else if(m_Align == 1){
				offsetx = (i-1)*m_spin;
			}else{
				offsetx = -(i-1)*m_spin;
			}
			
			p_x.Add(offsetx);
		}
		// Sorting puts the positions in ascending x, so star_01 is always the leftmost. For left
		// alignment this places it at the far end, for example at -90 when there are three stars.
		p_x.Sort();
		return p_x;
	}
}
