using UnityEngine;

/// <summary>
/// 初始化SDK,信息对象 
/// </summary>
public class SDKInitInfo
{

}

/// <summary>
/// 支付对象信息
/// </summary>
public class SDKPayInfo
{

}

/// <summary>
/// 登陆对象
/// </summary>
public class SDKLoginParams
{

}
/// <summary>
/// 退出对象
/// </summary>
public class SDKLogoutParams
{
}

/// <summary>
/// 用户信息
/// </summary>
public class SDKUserInfo
{
}
