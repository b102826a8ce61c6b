/*
 * Totals the eight rune attributes over all board slots and writes them to labels. Slots without a
 * config add nothing; each total is rounded to 3 decimals through decimal, and the HP total is
 * shown as a percentage.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIRuneProperty : MonoBehaviour
{
    public UILabel Property_A;//加速度

    public UILabel Property_B;//减速度

    public UILabel Property_C;//氮气加速度

    public UILabel Property_D;//氮气量

    public UILabel Property_E;//氮气涡轮能量回复速度

    public UILabel Property_F;//被动给自身提加氮气速度+

    public UILabel Property_G;//主动技能消耗降低+

    public UILabel Property_H;//安全生命值+

    public void InitProperty(List<UIRuneItemPos> NodeList)
    {
        float mPropertyA = 0.0f;
        float mPropertyB = 0.0f;
        float mPropertyC = 0.0f;
        float mPropertyD = 0.0f;
        float mPropertyE = 0.0f;
        float mPropertyF = 0.0f;
        float mPropertyG = 0.0f;
        float mPropertyH = 0.0f;

        for (int i = 0; i < NodeList.Count; i++)
        {
            if (NodeList[i].mItemConfigInfo != null)
            {
                mPropertyA += NodeList[i].mItemConfigInfo.AccelerationAdd;
                mPropertyB += NodeList[i].mItemConfigInfo.AccelerationDecayAdd;
                mPropertyC += NodeList[i].mItemConfigInfo.N2OAccelerationUpAdd;
                mPropertyD += NodeList[i].mItemConfigInfo.N2OAdd;
                mPropertyE += NodeList[i].mItemConfigInfo.N2O_Recover;
                mPropertyF += NodeList[i].mItemConfigInfo.Ex_N2O_MaxSp1;
                mPropertyG += NodeList[i].mItemConfigInfo.Ex_N2O_MaxSp2;
                mPropertyH += NodeList[i].mItemConfigInfo.HPAdd;
            }
        }

        // Rounding in decimal limits the shown digits, e.g. a sum of 1.23456 shows as "1.235".
        Property_A.text = ((float)decimal.Round((decimal)mPropertyA, 3)).ToString();
        Property_B.text = ((float)decimal.Round((decimal)mPropertyB, 3)).ToString();
        Property_C.text = ((float)decimal.Round((decimal)mPropertyC, 3)).ToString();
        Property_D.text = ((float)decimal.Round((decimal)mPropertyD, 3)).ToString();
        Property_E.text = ((float)decimal.Round((decimal)mPropertyE, 3)).ToString();
        Property_F.text = ((float)decimal.Round((decimal)mPropertyF, 3)).ToString();
        Property_G.text = ((float)decimal.Round((decimal)mPropertyG, 3)).ToString();
        // HP is multiplied by 100 before rounding, e.g. a total of 0.0125 shows as "1.25%".
        Property_H.text = (float)decimal.Round((decimal)mPropertyH * 100, 3) + "%";
    }
}
