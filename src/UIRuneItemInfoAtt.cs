/*
 * Fills one attribute row: InitWithValue shows or hides the row, formats the value and gets a
 * localized name for the attribute type through GetTypeName.
 */
using UnityEngine;
using System;

public class UIRuneItemInfoAtt : MonoBehaviour
{
    public UILabel mValueLabel;

    public UILabel mValueName;

    public void InitWithValue(bool IsShow, int TargetType, float TargetValue)
    {
        if (IsShow)
        {
            this.gameObject.SetActive(true);
            // Type 8, the type InitItem passes for HPAdd, is shown as a percentage: the value
            // times 100 is rounded to 3 decimals, e.g. 0.0125 gives "1.25%".
            if (TargetType == 8)
            {
                mValueLabel.text = (float)decimal.Round((decimal)TargetValue * 100, 3) + "%";
            }
            else
            {
                // Every other type shows the plain float text.
                mValueLabel.text = TargetValue.ToString();
            }
            mValueName.text = GetTypeName(TargetType);
        }
        else
        {
            this.gameObject.SetActive(false);
        }
    }

    string GetTypeName(int Type)
    {
        string mTargetName = string.Empty;
        // Maps the ATTR_TYPE values to the keys ATTR_1 to ATTR_9; an unknown type leaves the name
        // empty.
        switch (Type)
        {
            case (int)MysticUnitCfgInfo.ATTR_TYPE.AccelerationAdd:
                mTargetName = Localization.Get("ATTR_1");
                break;
            case (int)MysticUnitCfgInfo.ATTR_TYPE.AccelerationDecayAdd:
                mTargetName = Localization.Get("ATTR_2");
                break;
            case (int)MysticUnitCfgInfo.ATTR_TYPE.N2OAccelerationUpAdd:
                mTargetName = Localization.Get("ATTR_3");
                break;
            case (int)MysticUnitCfgInfo.ATTR_TYPE.N2OAdd:
                mTargetName = Localization.Get("ATTR_4");
                break;
            case (int)MysticUnitCfgInfo.ATTR_TYPE.N2O_Recover:
                mTargetName = Localization.Get("ATTR_5");
                break;
            case (int)MysticUnitCfgInfo.ATTR_TYPE.Ex_N2O_MaxSp1:
                mTargetName = Localization.Get("ATTR_6");
                break;
            case (int)MysticUnitCfgInfo.ATTR_TYPE.Ex_N2O_MaxSp2:
                mTargetName = Localization.Get("ATTR_7");
                break;
            case (int)MysticUnitCfgInfo.ATTR_TYPE.RuneLevel:
                mTargetName = Localization.Get("ATTR_8");
                break;
            case (int)MysticUnitCfgInfo.ATTR_TYPE.HPAdd:
                mTargetName = Localization.Get("ATTR_9");
                break;
            default:
                break;
        }
        return mTargetName;
    }
}
