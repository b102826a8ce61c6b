/*
 * Pay request data for SMS billing, split into the main request fields and one field for the wifi
 * request.
 */
using UnityEngine;

/// <summary>
/// 
/// 支付对象信息
/// 
/// </summary>
public class SDKMobilePayInfo: SDKPayInfo
{
    // 支付请求参数
	public bool isPayForRightProp;
	/// <summary>
	/// The billing index and cp parameter are strings and default to null.
	/// </summary>
	public string billingIndex;
	public string cpParam;
    // 支付请求参数2(wifi)
	public bool isRepeated;

}
