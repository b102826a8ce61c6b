/*
 * Shows one payment option for a shop item. Start fills the labels, icons and button sprite from
 * modType, and ShowInfo shows the player's balance in that currency, the cost and what would
 * remain. A click passes this row to m_clickFun.
 */
using UnityEngine;

public class UIRuneBuyItem : Controller
{
    public UILabel txt_1;
    public UILabel txt_2;
    public UILabel txt_3;
    public UITexture tex_icon1;
    public UITexture tex_icon2;
    public UITexture tex_icon3;
    public UILabel txt_cur;
    public UILabel txt_cost;
    public UILabel txt_remain;
    public UILabel txt_btn_name;
    public UIButton btn_handle;

    public byte modType;
    public RegistFunction m_clickFun;

    /// <summary>
    /// Start runs after the creator has set modType, so the labels and icons use the chosen
    /// currency; type 3 gets its own button sprite.
    /// </summary>
    void Start()
    {
        txt_1.text = string.Format(Localization.Get("RUNE_BUY_SELECT_2"), AwardTool.GetTypeName(modType));
        txt_2.text = Localization.Get("RUNE_BUY_SELECT_4");
        txt_3.text = Localization.Get("RUNE_BUY_SELECT_5");
        txt_btn_name.text = string.Format(Localization.Get("RUNE_BUY_SELECT_3"), AwardTool.GetTypeName(modType));
        tex_icon1.mainTexture = ResourcesManager.Singleton().LoadIconAttrTexture(modType.ToString());
        tex_icon2.mainTexture = ResourcesManager.Singleton().LoadIconAttrTexture(modType.ToString());
        tex_icon3.mainTexture = ResourcesManager.Singleton().LoadIconAttrTexture(modType.ToString());
        btn_handle.GetComponentInChildren<UISprite>().spriteName = modType == 3 ? "UI_Common_Button_12" : "UI_Common_4";
    }

    public void ShowInfo(uint cost)
    {
        DataUserInfo user_info = DataUserManager.Singleton().GetUserInfo();
        long cur = 0;
        switch(modType)
        {
            case 4:
                cur = (long)user_info.CoinCount;
                break;
            case 3:
                cur = (long)user_info.DiamondCount;
                break;
        }
        txt_cur.text = cur.ToString();
        txt_cost.text = cost.ToString();
        // Example: 500 coins at cost 120 shows 380; a cost above the balance shows a negative
        // number. Types other than 3 and 4 use a balance of 0.
        txt_remain.text = (cur - (int)cost).ToString();
    }

    public void OnClickItem()
    {
        if (m_clickFun != null)
        {
            m_clickFun(this);
        }
    }
}
