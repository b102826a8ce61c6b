/*
 * Order data that SDKLenovo.DoPay sends to the Java pay call.
 */
using UnityEngine;

/// <summary>
/// 
/// 支付对象信息
/// 
/// </summary>
public class SDKLenovoPayInfo : SDKPayInfo
{

    /// <summary>
    /// The two integers are passed as the second and third pay arguments; both default to 0.
    /// </summary>
    public int waresid = 0;
    public int price = 0;
    /// <summary>
    /// The string fields default to empty rather than null.
    /// </summary>
    public string notifyurl = string.Empty;
    public string Exorderno = string.Empty;
    public string cpprivateinfo = string.Empty;
}
