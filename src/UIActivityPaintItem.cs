/*
 * Shows one paint offer in the paint promotion grid: ShowInfo looks up the shop config for an id
 * and fills the name, price, price icon and picture, then the car name from the car config whose
 * id is the shop entry's Slot. Clicking opens the UIPreviewCar UI with that shop config and back
 * info pointing to UIActivity tab 21.
 */
using UnityEngine;

public class UIActivityPaintItem : Controller
{
    public UITexture tex_car;
    public UILabel txt_look;
    public UILabel txt_name;
    public UILabel txt_car_name;
    public UITexture tex_cost_type;
    public UILabel txt_cost;

    /// <summary>
    /// Kept from the last ShowInfo call so OnClickItem can pass it on. It stays null if the lookup
    /// failed.
    /// </summary>
    private ShopConfigInfo shop_cfg;

    void Start()
    {
        txt_look.text = Localization.Get("UIActivity_80");
    }
    // Update is called once per frame
    void Update()
    {

    }

    public void ShowInfo(uint id)
    {
        shop_cfg = DataConfigShop.Singleton().getShopConfigInfo(id);
        // On a failed lookup the labels keep whatever they last showed.
        if (shop_cfg == null)
        {
            LogManager.LogError("shop_cfg is null,id = " + id);
            return;
        }


        txt_name.text = shop_cfg.Name;
        tex_cost_type.mainTexture = ResourcesManager.Singleton().LoadIconAttrTexture(shop_cfg.Buy_Resource_Type.ToString(), true);
        txt_cost.text = shop_cfg.Buy_Resource_Value.ToString();
        tex_car.mainTexture = ResourcesManager.Singleton().LoadIconGraphTex(shop_cfg.Icon);
        tex_car.MakePixelPerfect();

        // Slot is used as the car id. If the car config is missing, everything but txt_car_name is
        // already filled in.
        CarConfigInfo car_cfg = DataConfigCar.Singleton().getCarConfigInfo((uint)shop_cfg.Slot);
        if (car_cfg == null)
        {
            LogManager.LogError("car_cfg is null,id = " + shop_cfg.Slot);
            return;
        }
        txt_car_name.text = car_cfg.Name;

    }

    public void OnClickItem()
    {
        LogManager.Log("点击涂装预览按钮");
        //跳到预览涂装
        ShowBackInfo pSender = new ShowBackInfo();
        pSender.arg = shop_cfg;
        pSender.backName = "UIActivity";
        // This is the same number that UIActivityPaint assigns to act_id.
        pSender.backTab = 21;
        ShowUIInfo info = new ShowUIInfo();
        info.UIName = "UIPreviewCar";
        info.pSender = pSender;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, info);
    }
}
