/*
 * Fills one rune shop entry from a ShopConfigInfo and passes a purchase request on. ShowInfo
 * stores the config and sets the name and icon. It shows the price widgets for currency types 3
 * and 4, then looks up the unit config for the description text. OnClickBuy later sends the stored
 * config to the UIRuneBuySelect screen, so ShowInfo must run first for that request to carry an
 * item.
 */
using UnityEngine;
using static GameEvent;

public class UIRuneShopItem : Controller
{
    public UILabel txt_name;
    public UILabel txt_1;

    public UIButton btn_hanel;

    public UITexture tex_icon;

    public UITexture cost1_tex;
    public UILabel cost1_txt;

    public UITexture cost2_tex;
    public UILabel cost2_txt;

    public UILabel txt_attr;

    public UIGrid my_grid;

    /// <summary>
    /// Kept from the last ShowInfo call so OnClickBuy can pass it on; it is null before then, or
    /// after ShowInfo receives null.
    /// </summary>
    ShopConfigInfo shop_cfg;

    void Start()
    {
        txt_1.text = Localization.Get("TXT_28");
    }

    void Update()
    {

    }

    /// <summary>
    /// A null config leaves the previous display untouched.
    /// </summary>
    public void ShowInfo(ShopConfigInfo cfgInfo)
    {
        shop_cfg = cfgInfo;
        if (shop_cfg != null)
        {
            txt_name.text = shop_cfg.Name;
            tex_icon.mainTexture = ResourcesManager.Singleton().LoadIconItemTexture(shop_cfg.Icon,true);
            tex_icon.MakePixelPerfect();

            // Both cost widgets are hidden first, and only the currency types found (3 and 4) are
            // shown again.
            SetCostItem(false);
     
            // Buy_Type and Buy_Value are read by the same index, so each currency type's price
            // sits at the same position; a repeated type 3 or 4 overwrites the earlier one.
            for (int i = 0; i < shop_cfg.Buy_Type.Count; i++)
			{
			    if (shop_cfg.Buy_Type[i] == 3)
                {
                    cost1_tex.gameObject.SetActive(true);
                    cost1_txt.gameObject.SetActive(true);
                    // The currency type number itself names the icon, so type 3 loads the
                    // attribute icon "3".
                    cost1_tex.mainTexture = ResourcesManager.Singleton().LoadIconAttrTexture(shop_cfg.Buy_Type[i].ToString(), true);
                    cost1_tex.MakePixelPerfect();
                    cost1_txt.text = shop_cfg.Buy_Value[i].ToString();
                }
                else if (shop_cfg.Buy_Type[i] == 4)
                {
                    cost2_tex.gameObject.SetActive(true);
                    cost2_txt.gameObject.SetActive(true);
                    cost2_tex.mainTexture = ResourcesManager.Singleton().LoadIconAttrTexture(shop_cfg.Buy_Type[i].ToString(), true);
                    cost2_tex.MakePixelPerfect();
                    cost2_txt.text = shop_cfg.Buy_Value[i].ToString();
                }
			}

            // The separator label appears only when the item has more than one price.
            txt_1.gameObject.SetActive(shop_cfg.Buy_Type.Count > 1);
            my_grid.Reposition();

            // Gain_Resource_Type is used as the rune unit ID for the description.
            MysticUnitCfgInfo msticUnit_cfg = DataConfigMysticUnit.Singleton().GetCfgInfo(shop_cfg.Gain_Resource_Type);
            if(msticUnit_cfg == null)
            {
                LogManager.LogError("msticUnit_cfg is null, id = " + shop_cfg.Gain_Resource_Type);
                // Name, icon and prices are already updated here, so only the description keeps
                // its previous text.
                return;
            }
            var attrlist = msticUnit_cfg.GetAttrList(string.Empty);
            txt_attr.text = msticUnit_cfg.Intro;
        }
    }


    /// <summary>
    /// Toggles both icon and label pairs together.
    /// </summary>
    void SetCostItem(bool bo)
    {
        cost1_tex.gameObject.SetActive(bo);
        cost1_txt.gameObject.SetActive(bo);
        cost2_tex.gameObject.SetActive(bo);
        cost2_txt.gameObject.SetActive(bo);
    }

    public void OnClickBuy()
    {
        LogManager.Log("OnClickBuy");

        ShowUIInfo mInfo = new ShowUIInfo();
        mInfo.UIName = "UIRuneBuySelect";
        mInfo.pSender = shop_cfg;
        SendEvent(UIEvent.EVENT_UI_SHOW_UI, mInfo);
    }
}
