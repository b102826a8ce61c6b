/*
 * Fills five stat rows for one car from a GameCarParameter: each progress bar is the car's value
 * divided by that stat's limit, and each label is a color prefix followed by the value.
 */
using System;
using UnityEngine;

public class UICarAttrPane : MonoBehaviour 
{

    public UIProgressBar m_AccelerationBar;
    public UILabel m_AccelerationLabel;

    public UIProgressBar m_SpeedBar;
    public UILabel m_SpeedLabel;

    public UIProgressBar m_No2Bar;
    public UILabel m_No2Label;

    public UIProgressBar m_HpBar;
    public UILabel m_HpLabel;

    public UIProgressBar m_MaxSpeedBar;
    public UILabel m_MaxSpeedLabel;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void InitCarAttribute(GameCarParameter m_CarParmmeter, bool needShowTeamAtt=true)
    {
        // A null parameter returns before any bar or label changes, so the previous car's values
        // stay shown.
        if (m_CarParmmeter == null)
        {
            return;
        }
        GameCarParameter GOTYCarParameter = m_CarParmmeter;
        // The bar fill is a ratio to the limit, e.g. 30 against a limit of 60 fills half the bar.
        m_AccelerationBar.value = GOTYCarParameter.GetUIAcceleration() / GOTYCarParameter.GetLimitAcceleration();
        // Shows GetTimeWithSpeed(100) rounded to two decimals by Decimal.Round, which rounds
        // midpoints to even: 2.345 becomes 2.34.
        m_AccelerationLabel.text = OtherTool.ConvertColorToNGUIColor(new Color(80f / 255f, 216f / 255f, 248f / 255f, 255f / 255f)) + (float)(Decimal.Round((Decimal)m_CarParmmeter.GetTimeWithSpeed(100), 2));

        //速度
        m_SpeedBar.value = GOTYCarParameter.GetMaxSpeed() / GOTYCarParameter.GetLimitSpeed();
        // The remaining labels truncate to int, so 199.9 shows as 199.
        m_SpeedLabel.text = OtherTool.ConvertColorToNGUIColor(new Color(80f / 255f, 216f / 255f, 248f / 255f, 255f / 255f)) + (int)m_CarParmmeter.GetMaxSpeed();

        m_No2Bar.value = GOTYCarParameter.GetNo2SpeedUp(0) / GOTYCarParameter.GetLimitN2OAcceleration();
        m_No2Label.text = OtherTool.ConvertColorToNGUIColor(new Color(80f / 255f, 216f / 255f, 248f / 255f, 255f / 255f)) + (int)m_CarParmmeter.GetNo2SpeedUp(0);

        m_HpBar.value = GOTYCarParameter.GetMaxHP() / GOTYCarParameter.GetLimitHP();
        m_HpLabel.text = OtherTool.ConvertColorToNGUIColor(new Color(80f / 255f, 216f / 255f, 248f / 255f, 255f / 255f)) + (int)m_CarParmmeter.GetMaxHP();

        m_MaxSpeedBar.value = GOTYCarParameter.GetNo2MaxSpeed(1) / GOTYCarParameter.GetLimitN2OMaxSpeedUp();
        m_MaxSpeedLabel.text = OtherTool.ConvertColorToNGUIColor(new Color(80f / 255f, 216f / 255f, 248f / 255f, 255f / 255f)) + (int)m_CarParmmeter.GetNo2MaxSpeed(1);
    }
}
