/*
 * Shows a short-lived popup after a main unit is upgraded. It compares the car's current stats
 * with a copy of the car that has the next unit ID at the same slot. ShowUI needs a
 * ScreenInfoForUnitUpGrade; it stores the car and slot, then showViewByData resets the bars and
 * builds the stat list. Four Invoke calls then fill the bars one after another, and they read the
 * list that was stored in m_list. Update counts down and hides the popup on its own, while the
 * close button only works after the first second.
 */
using UnityEngine;
using System.Collections.Generic;
using static zenvodor.protocol.c2ss;

/// <summary>
/// Payload that ShowUI expects: the car whose unit changed and the slot index used to look it up in
/// mMainUnitList.
/// </summary>
public class ScreenInfoForUnitUpGrade
{
    public GameCarParameter carData;
    public uint pos;
}

public class UIUnitUpdateGrade : UIBase {
	public UILabel m_tip_label;
	public UILabel m_time_Label;

	public UILabel m_btn_label;
	public UILabel m_title_label;

	public UILabel m_attNameLabel1;
    public UILabel m_attAddLabel1;
	public UIProgressBar m_progressBar1;

	public UILabel m_attNameLabel2;
    public UILabel m_attAddLabel2;
	public UIProgressBar m_progressBar2;

	public UILabel m_attNameLabel3;
    public UILabel m_attAddLabel3;
	public UIProgressBar m_progressBar3;

	public UILabel m_attNameLabel4;
    public UILabel m_attAddLabel4;
	public UIProgressBar m_progressBar4;

	public GameObject m_bar1;
	public GameObject m_bar2;
	public GameObject m_bar3;
	public GameObject m_bar4;

	/// <summary>
	/// Start overwrites this default, so the countdown that takes effect is 3 seconds.
	/// </summary>
	int timeCount = 5;
	private GameCarParameter carData;
	private uint pos;

	/// <summary>
	/// Set in Start and used as the zero point for both the countdown and the close-button delay.
	/// </summary>
	private float curTime;
	private float passTime;
	void Start () {
        timeCount = 3;
		// Start runs only the first time the component becomes active, so the timer starts from
		// that moment.
		curTime = Time.time;

		m_title_label.text = Localization.Get("PART_96");
	}

	/// <summary>
	/// Filled by showViewByData and read later by showBarEff2–4, so it must be set before those
	/// Invokes fire.
	/// </summary>
	private List<PartAttInfo> m_list;
	// Update is called once per frame
	void Update () {
		float tCur = Time.time;
		// passTime is also read by CloseButtonOnClick, so it must be refreshed each frame.
		passTime = tCur - curTime;
		if(passTime> timeCount){
			//close bg 
			SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UIUnitUpdateGrade");
			return;
		}
		// Shows whole seconds left, rounded down: with 3 seconds and 1.4 passed, (int)1.6 shows
		// "1".
		m_time_Label.text = ((int)(timeCount - (tCur - curTime))).ToString();
	}

	void OnEnable()
	{ 
		InitButtonMessage(this.transform);
		RegistFunctionWithButtonID(ButtonID.UIUpdateCar.CloseUnitBtn, CloseButtonOnClick);
	}

	void OnDisable()
	{
		UnRegistFunctionWithButtonID(ButtonID.UIUpdateCar.CloseUnitBtn, CloseButtonOnClick);
	}

	private object CloseButtonOnClick(object arg)
	{
		// Clicks in the first second are ignored, for example a click of 0.5 s after Start does
		// nothing.
		if(passTime <1){
			return null;
		}
		LogManager.Log("关闭！");
		SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UIUnitUpdateGrade");
		return null;
	}

    private void showViewByData()
    {
		string tipStr = Localization.Get("PART_75");
		// Puts the slot's main unit name in place of the "XX" marker in the localized tip text.
		tipStr = tipStr.Replace("XX", ChatDataManager.getMainUnitName((int)pos));


		m_tip_label.text = tipStr;
        LogManager.Log("main unit lv:" + carData.mMainUnitList[pos].m_UnitInfo.Level);
        uint tOldLv = carData.mMainUnitList[pos].m_UnitInfo.Level;

		// The first bar always shows the unit level; this sets its starting state before
		// showBarEff1 animates it.
		m_attNameLabel1.text = Localization.Get("PART_76");
        m_attAddLabel1.text = "+1";
        m_progressBar1.value = 0;

        m_list = getAttInfoList();

        // Bars 2–4 show up to the first three entries of m_list, and any bar without an entry is
        // hidden. Later entries are not shown.
        if (m_list.Count > 0)
        {
            m_bar2.SetActive(true);
            PartAttInfo tInfo = m_list[0];
            m_progressBar2.value = 0;
            m_attNameLabel2.text = tInfo.name;
            m_attAddLabel2.text = string.Empty;
        }else{
            m_bar2.SetActive(false);
        }

        if (m_list.Count > 1)
        {
            m_bar3.SetActive(true);
            PartAttInfo tInfo = m_list[1];
            m_progressBar3.value = 0;
            m_attNameLabel3.text = tInfo.name;
            m_attAddLabel3.text = string.Empty;
        }else{
            m_bar3.SetActive(false);
        }

        if (m_list.Count > 2)
        {
            m_bar4.SetActive(true);
            PartAttInfo tInfo = m_list[2];
            m_progressBar4.value = 0;
            m_attNameLabel4.text = tInfo.name;
            m_attAddLabel4.text = string.Empty;
        }else{
            m_bar4.SetActive(false);
        }
        // Staggers the four bar animations 0.3 s apart. The last one starts at 1.2 s, after the
        // close button has unlocked.
        Invoke("showBarEff1", 0.3f);
        Invoke("showBarEff2", 0.6f);
        Invoke("showBarEff3", 0.9f);
        Invoke("showBarEff4", 1.2f);
    }

    private void showBarEff1()
    {
        uint laseLv = carData.mMainUnitList[pos].m_UnitInfo.Level;
        m_attNameLabel1.text = Localization.Get("PART_76");
        m_attAddLabel1.text = laseLv + "+1";
        // Slides the bar to (level + 1) / 10, so level 4 shows "4+1" and a target of 0.5.
        m_progressBar1.SlideTo(((float)(laseLv+1) / 10.0f), 4.0f);
    }
    private void showBarEff2()
    {
        if (m_list.Count > 0)
        {
            PartAttInfo tInfo = m_list[0];
            m_attNameLabel2.text = tInfo.name;
            // A nonzero diff comes only from the acceleration entry. That entry shows its 0–100
            // time change, while the bar still uses UI acceleration.
            if (tInfo.diff != 0)
            {
                if (tInfo.diff > 0)
                {
                    m_attAddLabel2.text = tInfo.org_val + "+" + tInfo.diff;
                }
                else
                {
                    // A negative diff already carries its own minus sign, so org 5.32 with diff
                    // -0.22 gives "5.32-0.22".
                    m_attAddLabel2.text = tInfo.org_val + string.Empty + tInfo.diff;
                }
            }
            else if (tInfo.new_val > tInfo.old_val)
            {
                // For the other stats the change is new minus old, rounded to 2 places, so old 200
                // and new 205.5 give "200+5.5".
                m_attAddLabel2.text = tInfo.org_val + "+" + ((float)System.Math.Round((decimal)(tInfo.new_val - tInfo.old_val), 2)).ToString();
            }
            else if (tInfo.new_val < tInfo.old_val)
            {
                m_attAddLabel2.text = tInfo.org_val + "-" + ((float)System.Math.Round((decimal)(tInfo.old_val - tInfo.new_val), 2)).ToString();
            }
            else
            {
                m_attAddLabel2.text = string.Empty;
            }
            // The bar target is the new value as a fraction of the stat's limit taken from the
            // current car.
            m_progressBar2.SlideTo((tInfo.new_val / tInfo.max), 5.0f);
        }
        else
        {
            m_bar2.SetActive(false);
        }
    }
    private void showBarEff3()
    {
        if (m_list.Count > 1)
        {
            m_bar2.SetActive(true);
            PartAttInfo tInfo = m_list[1];
            m_attNameLabel3.text = tInfo.name;

            if (tInfo.diff != 0)
            {
                if (tInfo.diff > 0)
                {
                    m_attAddLabel3.text = tInfo.org_val + "+" + tInfo.diff;
                }
                else
                {
                    m_attAddLabel3.text = tInfo.org_val + string.Empty + tInfo.diff;
                }
            }
            else if (tInfo.new_val > tInfo.old_val)
            {
                m_attAddLabel3.text = tInfo.org_val + "+" + ((float)System.Math.Round((decimal)(tInfo.new_val - tInfo.old_val), 2)).ToString();
            }
            else if (tInfo.new_val < tInfo.old_val)
            {
                m_attAddLabel3.text = tInfo.org_val + "-" + ((float)System.Math.Round((decimal)(tInfo.old_val - tInfo.new_val), 2)).ToString();
            }
            else
            {
                m_attAddLabel3.text = string.Empty;
            }
             m_progressBar3.SlideTo((tInfo.new_val / tInfo.max), 5.0f);
        }
        else
        {
            m_bar3.SetActive(false);
        }
    }
    private void showBarEff4()
    {
        if (m_list.Count > 2)
        {
            m_bar2.SetActive(true);
            PartAttInfo tInfo = m_list[2];
            m_attNameLabel4.text = tInfo.name;
            if (tInfo.diff != 0)
            {
                if (tInfo.diff > 0)
                {
                    m_attAddLabel4.text = tInfo.org_val + "+" + tInfo.diff;
                }
                else
                {
                    m_attAddLabel4.text = tInfo.org_val + string.Empty + tInfo.diff;
                }
            }
            else if (tInfo.new_val > tInfo.old_val)
            {
                m_attAddLabel4.text = tInfo.org_val + "+" + ((float)System.Math.Round((decimal)(tInfo.new_val - tInfo.old_val), 2)).ToString();
            }
            else if (tInfo.new_val < tInfo.old_val)
            {
                m_attAddLabel4.text = tInfo.org_val + "-" + ((float)System.Math.Round((decimal)(tInfo.old_val - tInfo.new_val), 2)).ToString();
            }
            else
            {
                m_attAddLabel4.text = string.Empty;
            }
            m_progressBar4.SlideTo((tInfo.new_val / tInfo.max), 5.0f);
        }
        else
        {
            m_bar4.SetActive(false);
        }
    }

    /// <summary>
    /// Packs one stat row: the bar values (new, old, max), the value shown in the label (org_val)
    /// and an optional explicit change (diff).
    /// </summary>
    private PartAttInfo getAttInfo(string name, float att_new, float att_old, float max, float org_val = 0, float diff = 0)
    {
        PartAttInfo tRes = new PartAttInfo();
        tRes.name = name;
        tRes.new_val = att_new;
        tRes.old_val = att_old;
        tRes.max = max;
        tRes.diff = diff;
        tRes.org_val = org_val;

        return tRes;
    }

    private List<PartAttInfo> getAttInfoList()
    {
        float att_new = 0;
        float att_old = 0;
        float max = 0;
        List<PartAttInfo> tRes = new List<PartAttInfo>();
        PartAttInfo tInfo = null;

        GameCarMainUnit tMainUnit = carData.mMainUnitList[pos];
        // Builds a separate car from the same config and driver level, so stats can be changed
        // without touching carData.
        GameCarParameter tParam = new GameCarParameter();
        tParam.InitWithConfig(carData.m_Data.m_CarID, carData.m_Data, DataUserManager.Singleton().GetUserInfo().driversLv, 1f, true);
        // The slot gets the next ID (ID + 1) only when a unit is present. When the ID is 0, both
        // cars are equal and only the acceleration entry can differ.
        if (tMainUnit.m_UnitInfo.ID > 0)
        {
            tParam.UpdateMainUnitItem(pos, tMainUnit.m_UnitInfo.ID + 1u);
        }

        // Both times to speed 100 are rounded to 2 decimals before subtracting, so a change below
        // 0.005 rounds to 0 and drops the entry.
        att_new = (float)(System.Math.Round((decimal)tParam.GetTimeWithSpeed(100), 2));
        att_old = (float)(System.Math.Round((decimal)carData.GetTimeWithSpeed(100), 2));
		float tDiff = (float)(System.Math.Round((decimal)(att_new - att_old), 2));
		float tOldVal = att_old;
		// The same variables are reused for the acceleration bar, so the label shows the time
		// while the bar shows UI acceleration.
		att_new = tParam.GetUIAcceleration();
        att_old = carData.GetUIAcceleration();
        max = carData.GetLimitAcceleration();
        if (tDiff != 0)
        {
			tInfo = getAttInfo(Localization.Get("PART_18"), att_new, att_old, max, tOldVal, tDiff);
            tRes.Add(tInfo);
        }

        att_new = (float)(System.Math.Round((decimal)tParam.GetMaxSpeed(), 2));
        att_old = (float)(System.Math.Round((decimal)carData.GetMaxSpeed(), 2));
		tOldVal = att_old;
        max = carData.GetLimitSpeed();

        // Each later stat is added only when its rounded new and old values differ. The order is
        // max speed, N2O boost, HP, N2O max speed, which sets which three are shown.
        if (att_new != att_old)
        {
            tInfo = getAttInfo(Localization.Get("PART_20"), att_new, att_old, max, tOldVal, 0);
            tRes.Add(tInfo);
        }

        att_new = (float)(System.Math.Round((decimal)tParam.GetNo2SpeedUp(0), 2));
        att_old = (float)(System.Math.Round((decimal)carData.GetNo2SpeedUp(0), 2));
		tOldVal = att_old;
        max = carData.GetLimitN2OAcceleration();

        if (att_new != att_old)
        {
            tInfo = getAttInfo(Localization.Get("PART_22"), att_new, att_old, max, tOldVal, 0);
            tRes.Add(tInfo);
        }

        att_new = (float)(System.Math.Round((decimal)tParam.GetMaxHP(), 2));
        att_old = (float)(System.Math.Round((decimal)carData.GetMaxHP(), 2));
		tOldVal = att_old;
        max = carData.GetLimitHP();

        if (att_new != att_old)
        {
            tInfo = getAttInfo("HP", att_new, att_old, max, tOldVal, 0);
            tRes.Add(tInfo);
        }

        att_new = (float)(System.Math.Round((decimal)tParam.GetNo2MaxSpeed(1), 2));
        att_old = (float)(System.Math.Round((decimal)carData.GetNo2MaxSpeed(1), 2));
		tOldVal = att_old;
        max = carData.GetLimitN2OMaxSpeedUp();

        if (att_new != att_old)
        {
            tInfo = getAttInfo(Localization.Get("PART_23"), att_new, att_old, max, tOldVal, 0);
            tRes.Add(tInfo);
        }


        // Sets the slot on the temporary car back to the current unit ID once all stats have been
        // read.
        tParam.UpdateMainUnitItem(pos, tMainUnit.m_UnitInfo.ID);
        
        return tRes;
    }

    public override void ShowUI(object pSender)
    {
        base.ShowUI(pSender);
        // Other sender types only run the base ShowUI and leave the view as it was.
        if (pSender is ScreenInfoForUnitUpGrade)
        {
            carData = (pSender as ScreenInfoForUnitUpGrade).carData;
            pos = (pSender as ScreenInfoForUnitUpGrade).pos;
            showViewByData();
        }
    }

    public override void HideUI(string Name)
    {
        base.HideUI(Name);
    }
}
