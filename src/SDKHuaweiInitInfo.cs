/*
 * Empty subclass of SDKInitInfo that adds no members.
 */
using UnityEngine;

public class SDKHuaweiInitInfo : SDKInitInfo
{
    public SDKHuaweiInitInfo()
    {

    }
}
