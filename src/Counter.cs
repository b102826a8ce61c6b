/*
 * Counts references; Remove reports true once the count falls to zero or below.
 */
using UnityEngine;

public class Counter{
    public int m_nCounter;
	
	public Counter(){
		
	}
	
	public void Add(){
		m_nCounter++;
	}
	
	public bool Remove(){
		m_nCounter--;
		
		if(m_nCounter<=0)
		{
			return true;
		}
		return false;
	}
	
	public bool IsRetain(){
		return (m_nCounter > 0);
	}
}
