using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Small helpers shared by screens, config readers and cars: splitting config strings, hanging
/// objects under a parent, finding children and parents, plane angles and text formats.
/// </summary>
public class OtherTool
{
    #region 字符串
    /// <summary>
    /// Empty pieces are dropped, so "" gives an empty array and "1,,2" gives two pieces.
    /// </summary>
    public static string[] SplitToString(string vValue, char vSeparator)
    {
        if (string.IsNullOrEmpty(vValue))
        {
            return new string[0];
        }
        return vValue.Split(new char[] { vSeparator }, StringSplitOptions.RemoveEmptyEntries);
    }

    public static uint[] SplitToUInt(string vValue, char vSeparator)
    {
        string[] vParts = SplitToString(vValue, vSeparator);
        uint[] vResult = new uint[vParts.Length];
        for (int i = 0; i < vParts.Length; i++)
        {
            vResult[i] = uint.Parse(vParts[i].Trim());
        }
        return vResult;
    }

    public static int[] SplitToInt(string vValue, char vSeparator)
    {
        string[] vParts = SplitToString(vValue, vSeparator);
        int[] vResult = new int[vParts.Length];
        for (int i = 0; i < vParts.Length; i++)
        {
            vResult[i] = int.Parse(vParts[i].Trim());
        }
        return vResult;
    }

    public static float[] SplitToFloat(string vValue, char vSeparator)
    {
        string[] vParts = SplitToString(vValue, vSeparator);
        float[] vResult = new float[vParts.Length];
        for (int i = 0; i < vParts.Length; i++)
        {
            vResult[i] = float.Parse(vParts[i].Trim(), System.Globalization.CultureInfo.InvariantCulture);
        }
        return vResult;
    }

    /// <summary>
    /// "x,y,z"; missing parts are 0.
    /// </summary>
    public static Vector3 SplitToVector3(string vValue, char vSeparator)
    {
        float[] vParts = SplitToFloat(vValue, vSeparator);
        return new Vector3(vParts.Length > 0 ? vParts[0] : 0f, vParts.Length > 1 ? vParts[1] : 0f, vParts.Length > 2 ? vParts[2] : 0f);
    }

    /// <summary>
    /// At most vLength characters; a longer text is cut and ends with "...".
    /// </summary>
    public static string GetNewString(string vValue, int vLength)
    {
        if (vValue == null || vValue.Length <= vLength)
        {
            return vValue;
        }
        return vValue.Substring(0, vLength) + "...";
    }

    /// <summary>
    /// The NGUI colour code of vColor, e.g. "[ff0000]" for red.
    /// </summary>
    public static string ConvertColorToNGUIColor(Color vColor)
    {
        int r = Mathf.RoundToInt(Mathf.Clamp01(vColor.r) * 255f);
        int g = Mathf.RoundToInt(Mathf.Clamp01(vColor.g) * 255f);
        int b = Mathf.RoundToInt(Mathf.Clamp01(vColor.b) * 255f);
        return "[" + r.ToString("x2") + g.ToString("x2") + b.ToString("x2") + "]";
    }

    public static string ConvertNumberToRankString(int vNumber)
    {
        return vNumber.ToString();
    }

    /// <summary>
    /// Hundredths of a second as "mm:ss:cc", e.g. 6543 gives "01:05:43".
    /// </summary>
    public static string intToDataTimeStr(int vHundredths)
    {
        int vMinute = vHundredths / 6000;
        int vSecond = vHundredths / 100 % 60;
        int vRest = vHundredths % 100;
        return vMinute.ToString("00") + ":" + vSecond.ToString("00") + ":" + vRest.ToString("00");
    }
    #endregion

    #region 层级
    /// <summary>
    /// Hangs vChild under vParent with no local offset, rotation or scale and gives it the
    /// parent's layer.
    /// </summary>
    public static void FixTransformParent(Transform vParent, Transform vChild)
    {
        FixTransformParentWithOutLayer(vParent, vChild);
        SetLayer(vChild.gameObject, vParent.gameObject.layer);
    }

    public static void FixTransformParentWithOutLayer(Transform vParent, Transform vChild)
    {
        vChild.parent = vParent;
        vChild.localPosition = Vector3.zero;
        vChild.localRotation = Quaternion.identity;
        vChild.localScale = Vector3.one;
    }

    /// <summary>
    /// Sets the layer of vObj and everything under it.
    /// </summary>
    public static void SetLayer(GameObject vObj, int vLayer)
    {
        foreach (Transform vChild in vObj.GetComponentsInChildren<Transform>(true))
        {
            vChild.gameObject.layer = vLayer;
        }
    }

    /// <summary>
    /// The first object named vName anywhere under vRoot (vRoot itself excluded), or null.
    /// </summary>
    public static Transform GetChildWithName(string vName, Transform vRoot)
    {
        foreach (Transform vChild in vRoot.GetComponentsInChildren<Transform>(true))
        {
            if (vChild != vRoot && vChild.name == vName)
            {
                return vChild;
            }
        }
        return null;
    }

    /// <summary>
    /// The nearest component on vStart or above it whose class, or a base class, is named
    /// vTypeName (so "UIBase" finds any screen).
    /// </summary>
    public static Component GetComponentInParent(string vTypeName, Transform vStart)
    {
        for (Transform vNode = vStart; vNode != null; vNode = vNode.parent)
        {
            foreach (Component vComponent in vNode.GetComponents<Component>())
            {
                for (Type vType = vComponent.GetType(); vType != null; vType = vType.BaseType)
                {
                    if (vType.Name == vTypeName)
                    {
                        return vComponent;
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// The NGUI camera that draws vTarget's layer.
    /// </summary>
    public static Camera GetTargetUICamera(Transform vTarget)
    {
        return NGUITools.FindCameraForLayer(vTarget.gameObject.layer);
    }

    /// <summary>
    /// Screen.dpi, or 160 where the device does not tell.
    /// </summary>
    public static int GetScreenDpi()
    {
        int vDpi = (int)Screen.dpi;
        return vDpi > 0 ? vDpi : 160;
    }
    #endregion

    #region 角度
    /// <summary>
    /// vVector laid on the ground plane (y = 0).
    /// </summary>
    public static Vector3 ConvertVector3To2(Vector3 vVector)
    {
        return new Vector3(vVector.x, 0f, vVector.z);
    }

    /// <summary>
    /// Signed angle in degrees from vFrom to vTo seen from above, -180..180, positive turning
    /// right (clockwise).
    /// </summary>
    public static float GetAngle(Vector3 vFrom, Vector3 vTo)
    {
        float vAngle = (Mathf.Atan2(vTo.x, vTo.z) - Mathf.Atan2(vFrom.x, vFrom.z)) * Mathf.Rad2Deg;
        if (vAngle > 180f)
        {
            vAngle -= 360f;
        }
        else if (vAngle < -180f)
        {
            vAngle += 360f;
        }
        return vAngle;
    }

    /// <summary>
    /// GetAngle as 0..360.
    /// </summary>
    public static float GetPositiveAngle(Vector3 vFrom, Vector3 vTo)
    {
        float vAngle = GetAngle(vFrom, vTo);
        return vAngle < 0f ? vAngle + 360f : vAngle;
    }

    /// <summary>
    /// vVector turned vAngle degrees about the up axis (clockwise seen from above).
    /// </summary>
    public static Vector3 RotateVector3(Vector3 vVector, float vAngle)
    {
        return Quaternion.Euler(0f, vAngle, 0f) * vVector;
    }
    #endregion
}
