/*
 * Payment request data that adds to SDKPayInfo a price point and, for floating pricing where price
 * is 0, product, request, user and extra fields, all defaulting to empty.
 */
using UnityEngine;

public class SDKHuaweiPayInfo : SDKPayInfo
{
	public int price = 0;		// 计费点, 只能为价格列表内的计费点，应用可以咨询运营采用华为标准计费点；
								// 如果产品采用浮动计费，此处设置为0。

	// 以下内容仅用在计费点为0时用，计费点不为0时，以下值需设置为空，以便华为进行数据校验处理
	public string productName = "";// string[0,...],产品名称，商品名称，与支付的产品名一致；
								   // 如果产品采用浮动计费，此处填写产品名称。
	public string productDesc = "";// string[0,...],产品详情，商品描述；(可选)
	public string requestID = "";// string[0,...],应用私有字段，原值返回，应用可以此字段来验证支付返回消息的合法性(可选);
	public string userName = "";// string[0,...],做浮动计费时需要
	public string extReserved = "";// string[0,...],扩展字段透传，原值返回。(可选)。
}
