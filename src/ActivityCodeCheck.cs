/*
 * Validates a 16-character redemption code entered by the player before it is used. Fixed
 * positions inside the code hold a code type, a platform id, a hex serial and a set of check
 * characters. Each part is parsed and tested in turn, and the first failure returns false and,
 * when showWarn is set, shows a localized tip. The check characters must match a string built by
 * XOR-ing each character of a fixed key with the serial text and writing each result as two
 * lowercase hex digits.
 */
using System;
using UnityEngine;

public class ActivityCodeCheck : MonoBehaviour
{
    private static int CODE_LEN = 0x10;
    private static string verification = "VERIFICATION_KEY";

    /// <summary>
    /// With showWarn false the method only returns the result and shows no tip, which suits silent
    /// pre-checks.
    /// </summary>
    public static bool CheckCode(string code, bool showWarn = true)
    {
        uint codeKeyFlag;
        int codeType;
        uint platformId;
        int codePlatform;
        string tip = string.Empty;
        if (code.Length != CODE_LEN)
        {
            if (showWarn)
            {
                tip = Localization.Get("UICode_1", true);
                TipManager.Instance.ShowTip(tip, null, null, null);
            }
            return false;
        }
        // Characters 1 and 7 form a two-digit hex type; for example '0' and '3' give type 3.
        string typeText = code[1] + code[7].ToString();
        codeKeyFlag = DataUserManager.Singleton().GetUserInfo().code_key_flag;
        try
        {
            // A non-hex character makes Convert throw, which is caught and turned into a
            // rejection.
            codeType = Convert.ToInt32(typeText, 0x10);
        }
        catch (Exception)
        {
            if (showWarn)
            {
                tip = Localization.Get("UICode_2", true);
                TipManager.Instance.ShowTip(tip, null, null, null);
            }
            return false;
        }
        LogManager.Log("str_type=" + typeText + ";num_type=" + codeType + ";codeKey=" + codeKeyFlag);
        // A set bit for this type in the user's code_key_flag means a code of this type was
        // already redeemed; for example type 3 tests bit 8.
        if ((( ((int) 1) << codeType) & codeKeyFlag) != 0)
        {
            if (showWarn)
            {
                tip = Localization.Get("UICode_3", true);
                TipManager.Instance.ShowTip(tip, null, null, null);
            }
            return false;
        }
        // Characters 3 and 5 form the two-digit hex platform id.
        string platformText = code[3].ToString() + code[5].ToString();
        platformId = DataConfigAppMaster.Singleton().m_Info.GetPlatformID();
        try
        {
            codePlatform = Convert.ToInt32(platformText, 0x10);
        }
        catch (Exception)
        {
            if (showWarn)
            {
                tip = Localization.Get("UICode_2", true);
                TipManager.Instance.ShowTip(tip, null, null, null);
            }
            return false;
        }
        LogManager.Log("str_platform=" + platformText + ";platformId=" + platformId + ";num_platform=" + codePlatform);
        // Type 3 codes and platform 0 codes pass on any platform; every other code must match the
        // app's platform id.
        if (((codeType != 3) && (codePlatform != platformId)) && (codePlatform != 0))
        {
            if (showWarn)
            {
                tip = Localization.Get("UICode_2", true);
                TipManager.Instance.ShowTip(tip, null, null, null);
            }
            return false;
        }
        // Character 9 and characters 11–15 form a six-digit hex serial.
        string serialText = code[9].ToString() + code.Substring(11, 5);
        int serial;
        try
        {
            serial = Convert.ToInt32(serialText, 0x10);
        }
        catch (Exception)
        {
            if (showWarn)
            {
                tip = Localization.Get("UICode_2", true);
                TipManager.Instance.ShowTip(tip, null, null, null);
            }
            return false;
        }
        // The serial must not fall below this fixed offset, or the code is rejected.
        serial -= 0x1e469c;
        if (serial < 0)
        {
            if (showWarn)
            {
                tip = Localization.Get("UICode_2", true);
                TipManager.Instance.ShowTip(tip, null, null, null);
            }
            return false;
        }
        string expected = GetVerification(serialText);
        // The check characters sit at the even positions 0 to 10; the comparison is
        // case-sensitive, and GetVerification writes lowercase digits.
        string checkText = ((code[0].ToString() + code[2].ToString()) + code[4].ToString()) + code[6].ToString() + code[8].ToString() + code[10].ToString();
        if (expected != checkText)
        {
            if (showWarn)
            {
                tip = Localization.Get("UICode_2", true);
                TipManager.Instance.ShowTip(tip, null, null, null);
            }
            return false;
        }
        return true;
    }

    private static string GetVerification(string num)
    {
        string result = string.Empty;
        for (int i = 0; i < verification.Length; i++)
        {
            char ch = verification[i];
            for (int j = 0; j < num.Length; j++)
            {
                // Every character of num is XOR-ed into each key character in turn.
                ch = (char) (ch ^ num[j]);
            }
            string hex = toHex( ((int) ch) );
            result = result + hex;
        }
        return result;
    }

    /// <summary>
    /// Expects a value from 0 to 255; e.g. 75 gives high 4 and low 11, so "4b".
    /// </summary>
    private static string toHex(int value)
    {
        string digits = "0123456789abcdef";
        int low = value % 0x10;
        int high = value / 0x10;
        return(digits[high].ToString() + digits[low].ToString());
    }
}
