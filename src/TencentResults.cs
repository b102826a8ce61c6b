/*
 * Plain data classes for results that come back from the Tencent platform bridge.
 * TencentUserDataMgr fills them by splitting delimited strings, one field per position.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using UnityEngine.UI;
using CodeStage;

/// <summary>
/// Filled field by field in PersonInfoParse, in declaration order: position 0 is nickName and
/// position 9 is country.
/// </summary>
public class PersonInfo
{
    public string nickName;//昵称
    public string openId;//openid
    /**
     * 性别 m男 or f女
     */
    public string gender;

    /**
     * 头像小图 和QQ好友头像一致
     */
    public string pictureSmall;

    /**
     * 头像中图 和QQ好友头像一致
     */
    public string pictureMiddle;

    /**
     * 头像大图 和QQ好友头像一致
     */
    public string pictureLarge;

    /**
     * 是否为QQ好友
     */
    public bool isFriend;

    /**
     * 与我的距离
     */
    public float distance;

    /**
     * 语言
     */
    public string lang;

    /**
     * 国家名
     */
    public string country;
}

/// <summary>
/// Base result with platform, status flag and description. TencentLoginResult adds the login
/// strings on top of it.
/// </summary>
public class TencentNormalResult : UnityEngine.Object
{
    public EPlatform m_Platform;

    public TencentFlag m_Flag;

    public string m_Description;
}

public class TencentLoginResult : TencentNormalResult
{
    /// <summary>
    /// openId
    /// </summary>
    [ObscuredCacheAttribute]
    public string openId = string.Empty;
    [ObscuredCacheAttribute]
    public string pf = string.Empty;
    [ObscuredCacheAttribute]
    public string pfKey = string.Empty;
    [ObscuredCacheAttribute]
    public string accessToken = string.Empty;
    [ObscuredCacheAttribute]
    public string payToken = string.Empty;
    [ObscuredCacheAttribute]
    public string refreshToken = string.Empty;

    /// <summary>
    /// Blanks only the six login strings. The inherited platform, flag and description keep their
    /// last values.
    /// </summary>
    public void Clear()
    {
        openId = string.Empty;
        pf = string.Empty;
        pfKey = string.Empty;
        accessToken = string.Empty;
        payToken = string.Empty;
        refreshToken = string.Empty;
    }
}

public class TencentPayResult
{
    /// <summary>
    /// 支付结果
    /// </summary>
    public PayResult m_PayResult;

    public string m_Description;

    /// <summary>
    /// Set from the third pay field: any text other than "0" means true.
    /// </summary>
    public bool m_NeedReLogin;
    /// <summary>
    /// Parsed from the fourth pay field with uint.Parse.
    /// </summary>
    public uint m_SaveNum;
}
