/*
 * Fills the paint screen's stat panel for one car by switching the car's paint index for a moment,
 * reading its stats, then putting the index back. The main bars and labels show the base stats,
 * read with paint index 0. The overlay bars show the stats with the chosen paint. Any label whose
 * rounded value changes is rewritten to show the base value followed by the signed difference.
 * ApplyPaint runs after every index change and before any stat is read. The car's original index
 * is restored and reapplied at the end.
 */
using UnityEngine;
using static zenvodor.protocol.ss2c;

public class UICarPaintAttPane : Controller
{
    /// <summary>
    /// Each stat has three widgets: a main bar for the base value, an overlay bar for the previewed
    /// paint, and a text label.
    /// </summary>
    public UIProgressBar m_AccelerationBar;//加速度
    public UIProgressBar m_AccelerationBar_NextLevel;
    public UILabel m_AccelerationLabel;
    public UIProgressBar m_SpeedBar;//速度
    public UIProgressBar m_SpeedBar_NextLevel;
    public UILabel m_SpeedLabel;
    public UIProgressBar m_No2Bar;//氮气
    public UIProgressBar m_No2Bar_NextLevel;
    public UILabel m_No2Label;
    public UIProgressBar m_HpBar;//车辆HP
    public UIProgressBar m_HpBar_NextLevel;
    public UILabel m_HpLabel;
    public UIProgressBar m_MaxSpeedBar;//极速
    public UIProgressBar m_MaxSpeedBar_NextLevel;
    public UILabel m_MaxSpeedLabel;
    public UILabel m_Label_hp;
    public UILabel m_Label_jiasu;
    public UILabel m_Label_jisu;
    public UILabel m_Label_sudu;
    public UILabel m_Label_danqi;

    /// <summary>
    /// The car being previewed; RefreshCarAttributePanel changes its paint index and then restores
    /// it.
    /// </summary>
    private GameCarParameter currentCar;

	// Use this for initialization
	void Start () {
        // Fills the five static captions from localization keys once, when the component starts.
        m_Label_hp.text = Localization.Get("HP", true);
        m_Label_jiasu.text = Localization.Get("PART_97", true);
        m_Label_jisu.text = Localization.Get("PART_98", true);
        m_Label_sudu.text = Localization.Get("PART_99", true);
        m_Label_danqi.text = Localization.Get("PART_100", true);

	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// 涂装界面属性面板
    /// </summary>
    /// <param name="newCar">对应车辆</param>
    /// <param name="paintId">使用指定涂装ID 0是基础涂装</param>
    public void RefreshCarAttributePanel(GameCarParameter newCar, uint paintId = 0)
    {
        currentCar = newCar;
        // setup data
        uint oldId = currentCar.m_Data.m_PaintInfo.curr_idx;
        // Keep the equipped index read just above, then force the base paint so the main bars show
        // stats without any paint bonus; ApplyPaint has to follow each index change before stats
        // are read.
        currentCar.m_Data.m_PaintInfo.curr_idx = 0;
        currentCar.ApplyPaint();

        // Each bar value is the stat divided by that stat's limit, giving a fraction from 0 to 1;
        // for example a max speed of 150 against a limit of 300 gives a half-full bar.
        m_AccelerationBar.value = currentCar.GetUIAcceleration() / currentCar.GetLimitAcceleration();
        m_SpeedBar.value = currentCar.GetMaxSpeed() / currentCar.GetLimitSpeed();

        m_No2Bar.value = currentCar.GetNo2SpeedUp(0) / currentCar.GetLimitN2OAcceleration();

        m_HpBar.value = currentCar.GetMaxHP() / currentCar.GetLimitHP();

        m_MaxSpeedBar.value = currentCar.GetNo2MaxSpeed(1) / currentCar.GetLimitN2OMaxSpeedUp();

        // Labels round to two decimals through decimal.Round, e.g. 3.4567 becomes 3.46, then
        // convert back to float so no trailing zeros are printed.
        m_AccelerationLabel.text = ((float)(decimal.Round((decimal)newCar.GetTimeWithSpeed(100), 2))).ToString();
        m_SpeedLabel.text = ((float)(decimal.Round((decimal)currentCar.GetMaxSpeed(), 2))).ToString();
        m_No2Label.text = ((float)(decimal.Round((decimal)currentCar.GetNo2SpeedUp(0), 2))).ToString();
        m_HpLabel.text = ((float)(decimal.Round((decimal)currentCar.GetMaxHP(), 2))).ToString();
        m_MaxSpeedLabel.text = ((float)(decimal.Round((decimal)currentCar.GetNo2MaxSpeed(1), 2))).ToString();



        // Keep the rounded base values so each stat can be compared once the selected paint is
        // applied; a stat counts as changed only when its two-decimal value differs.
        float curNoUpdatdeValue_1 = (float)(decimal.Round((decimal)newCar.GetTimeWithSpeed(100), 2));
        float curNoUpdatdeValue_2 = (float)(decimal.Round((decimal)currentCar.GetMaxSpeed(), 2));
        float curNoUpdatdeValue_3 = (float)(decimal.Round((decimal)currentCar.GetNo2SpeedUp(0), 2));
        float curNoUpdatdeValue_4 = (float)(decimal.Round((decimal)currentCar.GetMaxHP(), 2));
        float curNoUpdatdeValue_5 = (float)(decimal.Round((decimal)currentCar.GetNo2MaxSpeed(1), 2));

        if (currentCar.m_Data.m_PaintInfo == null) return;

        // Apply the paint being previewed; with paintId 0 the stats match the base ones, so no
        // overlay is shown.
        currentCar.m_Data.m_PaintInfo.curr_idx = paintId;
        currentCar.ApplyPaint();

        // Hide and zero every overlay bar first, so a bar left from an earlier preview only
        // reappears if this paint changes that stat.
        m_AccelerationBar_NextLevel.gameObject.SetActive(false);
        m_SpeedBar_NextLevel.gameObject.SetActive(false);
        m_No2Bar_NextLevel.gameObject.SetActive(false);
        m_HpBar_NextLevel.gameObject.SetActive(false);
        m_MaxSpeedBar_NextLevel.gameObject.SetActive(false);

        m_AccelerationBar_NextLevel.value = 0;
        m_SpeedBar_NextLevel.value = 0;
        m_No2Bar_NextLevel.value = 0;
        m_HpBar_NextLevel.value = 0;
        m_MaxSpeedBar_NextLevel.value = 0;

        float curDiffValue;

        float curUpdatdeValue_1 = (float)(decimal.Round((decimal)currentCar.GetTimeWithSpeed(100), 2));
        if (curNoUpdatdeValue_1 != curUpdatdeValue_1)
        {
            m_AccelerationBar_NextLevel.gameObject.SetActive(true);

            // The difference is the new raw value minus the rounded base, rounded again. E.g. a
            // base of 3.46 and a new value of 3.21 give -0.25, shown as 3.46 -0.25. A gain is
            // printed with an explicit plus sign, because only negative numbers carry their own
            // sign.
            curDiffValue = (float)(decimal.Round((decimal)(currentCar.GetTimeWithSpeed(100) - curNoUpdatdeValue_1), 2));
            if (curDiffValue > 0)
            {
                // The label uses NGUI markup: a colour tag around the base value, then a colour
                // tag and a superscript tag around the difference.
                m_AccelerationLabel.text = "[faf102]" + curNoUpdatdeValue_1 + "[ffffff][sup] +" + curDiffValue
                    + "[-][-][-]";
            }
            else
            {
                m_AccelerationLabel.text = "[faf102]" + curNoUpdatdeValue_1 + "[ffffff][sup] " + curDiffValue
                    + "[-][-]";
            }
        }


        // The remaining stats are compared the same way, each recomputed from the car while it
        // carries the previewed paint.
        if (curNoUpdatdeValue_2 != (float)(decimal.Round((decimal)currentCar.GetMaxSpeed(), 2)))
        {
            m_SpeedBar_NextLevel.gameObject.SetActive(true);

            curDiffValue = (float)(decimal.Round((decimal)(currentCar.GetMaxSpeed() - curNoUpdatdeValue_2), 2));
            if (curDiffValue > 0)
            {
                m_SpeedLabel.text = "[faf102]" + curNoUpdatdeValue_2 + "[ffffff][sup] +" + curDiffValue
                    + "[-][-]";
            }
            else
            {
                m_SpeedLabel.text = "[faf102]" + curNoUpdatdeValue_2 + "[ffffff][sup] " + curDiffValue
                    + "[-][-]";
            }
        }

        if (curNoUpdatdeValue_3 != (float)(decimal.Round((decimal)currentCar.GetNo2SpeedUp(0), 2)))
        {
            m_No2Bar_NextLevel.gameObject.SetActive(true);

            curDiffValue = (float)(decimal.Round((decimal)(currentCar.GetNo2SpeedUp(0) - curNoUpdatdeValue_3), 2));
            if (curDiffValue > 0)
            {
                m_No2Label.text = "[faf102]" + curNoUpdatdeValue_3 + "[ffffff][sup] +" + curDiffValue
                    + "[-][-]";
            }
            else
            {
                m_No2Label.text = "[faf102]" + curNoUpdatdeValue_3 + "[ffffff][sup] " + curDiffValue
                    + "[-][-]";
            }
        }


        if (curNoUpdatdeValue_4 != (float)(decimal.Round((decimal)currentCar.GetMaxHP(), 2)))
        {
            m_HpBar_NextLevel.gameObject.SetActive(true);

            curDiffValue = (float)(decimal.Round((decimal)(currentCar.GetMaxHP() - curNoUpdatdeValue_4), 2));
            if (curDiffValue > 0)
            {
                m_HpLabel.text = "[faf102]" + curNoUpdatdeValue_4 + "[ffffff][sup] +" + curDiffValue
                    + "[-][-]";
            }
            else
            {
                m_HpLabel.text = "[faf102]" + curNoUpdatdeValue_4 + "[ffffff][sup] " + curDiffValue
                    + "[-][-]";
            }
        }


        if (curNoUpdatdeValue_5 != (float)(decimal.Round((decimal)currentCar.GetNo2MaxSpeed(1), 2)))
        {
            m_MaxSpeedBar_NextLevel.gameObject.SetActive(true);

            curDiffValue = (float)(decimal.Round((decimal)(currentCar.GetNo2MaxSpeed(1) - curNoUpdatdeValue_5), 2));
            if (curDiffValue > 0)
            {
                m_MaxSpeedLabel.text = "[faf102]" + curNoUpdatdeValue_5 + "[ffffff][sup] +" + curDiffValue
                    + "[-][-]";
            }
            else
            {
                m_MaxSpeedLabel.text = "[faf102]" + curNoUpdatdeValue_5 + "[ffffff][sup] " + curDiffValue
                    + "[-][-]";
            }
        }



        // Overlay bars get the previewed stats whether or not they are active; inactive ones are
        // simply not drawn.
        m_AccelerationBar_NextLevel.value = currentCar.GetUIAcceleration() / currentCar.GetLimitAcceleration();

        m_SpeedBar_NextLevel.value = currentCar.GetMaxSpeed() / currentCar.GetLimitSpeed();

        m_No2Bar_NextLevel.value = currentCar.GetNo2SpeedUp(0) / currentCar.GetLimitN2OAcceleration();

        m_HpBar_NextLevel.value = currentCar.GetMaxHP() / currentCar.GetLimitHP();

        m_MaxSpeedBar_NextLevel.value = currentCar.GetNo2MaxSpeed(1) / currentCar.GetLimitN2OMaxSpeedUp();

        // restore data
        currentCar.m_Data.m_PaintInfo.curr_idx = oldId;
        // Reapplying the original index leaves the car with its equipped paint, since this panel
        // only previews.
        currentCar.ApplyPaint();
    }

}
