/*
 * The event payload that each pickup fills in and sends, with untyped slots for whatever values
 * that pickup reports.
 */
using UnityEngine;

public class StructPropsSendInfo
{
	public object pSender;

	public object pSubSender;

	public object pSubSender1;

	public GameObject m_Target;

	public EPropsType m_PropsType;
}
