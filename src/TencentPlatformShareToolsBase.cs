using System.Collections.Generic;
using UnityEngine;
#if UNITY_ANDROID
using Tencent = SDKToolsWrapperForAndroid;
#elif UNITY_IPHONE
using Tencent = SDKToolsWrapperForiOS;
#else
#endif

using MapCell = System.Collections.Generic.Dictionary<string, object>;

public class TencentPlatformShareToolsBase : Controller
{
}
