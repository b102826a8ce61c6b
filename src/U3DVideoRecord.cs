/*
 * Static bridge for the recording toolbar that calls static methods on a fixed Java class, only
 * when running on Android; on other platforms every call does nothing. InitRecNowComponent must
 * run first, because the show and hide calls return without effect until it sets IsInit. These
 * flags are separate from the same-named fields in PlatformSDK.
 */
using UnityEngine;

public class U3DVideoRecord : MonoBehaviour
{

    private static bool IsInit=false;
    private static bool IsShowVideoTape=true;

    private static void InvokeJavaMethod(string javaMethodName, object[] javaMethodParams)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            
            using (AndroidJavaClass jc = new AndroidJavaClass("com.belravel.videorecord.MainActivity"))
            {
                Debug.Log(javaMethodName);
                jc.CallStatic(javaMethodName, javaMethodParams);
            }
        }
    }



    public static void InitRecNowComponent(string ReceiveName)
    {
        IsInit = true;
        InvokeJavaMethod("initRecNowComponent", new object[] { ReceiveName });
    }

    public static void ShowRecNowToolbar()
    {
        // IsShowVideoTape starts true, so a show only reaches Java after a hide has cleared it.
        if (!IsInit || IsShowVideoTape)
        {
            return;
        }
        Debug.Log("打开录像功能");
        IsShowVideoTape = true;
        // An empty array is passed, so the Java method is called with no arguments.
        InvokeJavaMethod("showRecNowToolbar", new object[] { });
    }

    public static void HideRecNowToolbar()
    {
        if (!IsInit || !IsShowVideoTape)
        {
            return;
        }
        Debug.Log("关闭录像功能");
        IsShowVideoTape = false;
        InvokeJavaMethod("hideRecNowToolbar", new object[] { });
    }
}
