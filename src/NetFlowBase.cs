/*
 * Base controller with a private trigger flag; subclasses set it, and GetIsRelogin exposes it
 * publicly as the relogin state.
 */
using UnityEngine;

public class NetFlowBase : Controller
{
	private bool m_Trigger = false;
	protected bool m_StartTestUserData;
	protected bool IsTrigger()
	{
		return m_Trigger;
	}

	protected void SetIsTrigger(bool vValue)
	{
		LogManager.Log("SetIsTrigger:"+vValue);
		m_Trigger = vValue;
	}
	
	public bool GetIsRelogin()
	{
		LogManager.Log("GetIsTrigger:"+ m_Trigger );
		return m_Trigger;
	}
}
