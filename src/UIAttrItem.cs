/*
 * Draws one car attribute row: a name, a rounded value, a fill bar, and optionally a second bar
 * with a signed difference label. The caller sets isShowNext and then calls ShowInfo with an
 * AttrCarInfo. When isChange is set, the displayed numbers come from cur2_val and next2_val, while
 * both bars still use cur_val and next_val divided by max_val.
 */
using UnityEngine;

public class UIAttrItem : Controller
{
	public UIProgressBar bar_Level;
	public UIProgressBar bar_NextLevel;
	public UILabel txt_Name;
	public UILabel txt_Value;
	public UILabel txt_AddValue;

    public bool isShowNext;

    uint m_type;
    AttrCarInfo m_attr_info;

    // Use this for initialization
    void Start() {

    }


    // Update is called once per frame
    void Update() {

    }

    public void ShowInfo(AttrCarInfo info)
    {
        m_attr_info = info;
        // The label shows the alternate value when isChange is set, but the bar below keeps using
        // cur_val.
        float val = m_attr_info.isChange ? m_attr_info.cur2_val : m_attr_info.cur_val;
        m_type = m_attr_info.type;
        txt_Name.text = Localization.Get("ATTR_NAME_"+ m_type);
        bar_Level.value = m_attr_info.cur_val / m_attr_info.max_val;
        // Rounds to two decimals through decimal, so 3.14159 shows as 3.14.
        txt_Value.text = ((float)decimal.Round((decimal)val, 2)).ToString();
        if (isShowNext)
        {
            bar_NextLevel.value = m_attr_info.next_val / m_attr_info.max_val;
            float val2 = m_attr_info.isChange ? m_attr_info.next2_val : m_attr_info.next_val;
            if (val != val2)
            {
                // If the difference is below 0.005 it rounds to 0 and prints "0".
                float add = (float)(decimal.Round((decimal)(val2 - val), 2));
                bar_NextLevel.gameObject.SetActive(true);
                txt_AddValue.gameObject.SetActive(true);
                // Positive values get an explicit plus sign; negative values already carry their
                // minus sign.
                txt_AddValue.text = add > 0 ? "+" + add : add.ToString();
                // Places the difference label just past the right edge of the value label, using
                // its width.
                txt_AddValue.transform.localPosition = new Vector3(txt_Value.transform.localPosition.x + txt_Value.width, txt_AddValue.transform.localPosition.y, 0);
            }
            else
            {
                bar_NextLevel.gameObject.SetActive(false);
                txt_AddValue.gameObject.SetActive(false);
            }
        }
        else
        {
            bar_NextLevel.gameObject.SetActive(false);
            txt_AddValue.gameObject.SetActive(false);
        }
    }
}

public class AttrCarInfo
{
    public uint type;
    public float cur_val;
    public float next_val;
    public float max_val;

    public bool isChange;
    public float cur2_val;
    public float next2_val;
}
