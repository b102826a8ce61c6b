/*
 * Displays one prize cell of the lottery board and opens an item-info box for it. ShowInfo stores
 * a config entry and fills the title badge, icon and name, either from the numeric Icon item id
 * or, when Icon is empty or "0", from the first entry of RewardList. OpenItemInfo reads the same
 * stored entry to pick an item config and sends a show-UI event. Clicks go through OnClickItem,
 * which refuses while the shared lottery playing flag is set.
 */
using UnityEngine;

public class UILotteryItem : Controller
{
    public UITexture m_icon;
    public UILabel m_txt;
    public UISprite m_light;
    public GameObject m_eff;
    public GameObject m_selEff;

    public UISprite spr_box;
    public UILabel txt_title;

    /// <summary>
    /// Config entry from the last ShowInfo call; OpenItemInfo reads it, so clicking before any
    /// ShowInfo does nothing.
    /// </summary>
    private LotteryConfigInfo2 m_info = null;

    void Start()
    {

    }

    void Update()
    {

    }


    void OnDisable()
    {
        // Removes OpenItemInfo from the finish callbacks of the first child scale tween, if there
        // is one, so it no longer fires for this cell while it is disabled.
        TweenScale_Extern scale = gameObject.GetComponentInChildren<TweenScale_Extern>();
        if (scale != null)
        {
            EventDelegate.Remove(scale.onFinished, OpenItemInfo);
        }
    }

    public void ShowInfo(LotteryConfigInfo2 info)
    {
        m_info = info;
        if (m_info != null)
        {
           
            // An empty Title hides the badge; otherwise the badge is sized to the label plus
            // padding, e.g. a 100x30 label gives a 140x50 box.
            bool isTitle = string.IsNullOrEmpty(m_info.Title);
            spr_box.gameObject.SetActive(!isTitle);
            if (!isTitle)
            {
                txt_title.text = m_info.Title;
                spr_box.width = txt_title.width + 40;
                spr_box.height = txt_title.height + 20;
            }
            // Icon "0" counts as no icon, same as empty; that case falls back to the first reward,
            // so RewardList must then hold at least one entry.
            if (!string.IsNullOrEmpty(m_info.Icon) && m_info.Icon != "0")
            {
                m_icon.mainTexture = ResourcesManager.Singleton().LoadIconItemTexture(m_info.Icon, true);
                m_icon.MakePixelPerfect();
                uint id;
                // The texture is already loaded before this check, so a non-numeric Icon still
                // shows its picture but logs an error and leaves m_txt unchanged.
                bool res = uint.TryParse(m_info.Icon, out id);
                if (!res)
                {
                    LogManager.LogError("[DataConfigLottery2]配置表错误,Icon必须为数字");
                    return;
                }
                ItemConfigInfo ic = DataConfigItem.Singleton().getItemConfigInfo(uint.Parse(m_info.Icon));
                if (ic == null)
                {
                    LogManager.LogError("[DataConfigItem]配置表错误,id = " + m_info.Icon);
                    return;
                }
                m_txt.text = ic.colorName;
            }
            else
            {
                RewardShowInfo info2 = AwardHandle.GetRewardShowInfo(m_info.RewardList[0]);
                if (info2 != null)
                {
                    m_txt.text = info2.Name;
                    m_icon.suitPic = false;
                    m_icon.mainTexture = info2.texture;
                    m_icon.MakePixelPerfect();
                    // Item rewards worth more than 1 append the amount, e.g. the name plus " 5"; a
                    // single item shows only its name.
                    if (m_info.RewardList[0].type == RewardType.ITEM && m_info.RewardList[0].value > 1)
                    {
                        m_txt.text += " " + m_info.RewardList[0].value;
                    }
                }
            }
        }
    }

    public void OnClickItem()
    {
        // Ignored while a draw animation runs; UILotteryMain sets and clears this shared flag.
        if (LotteryDataManager.instance.isplaying)
            return;
        OpenItemInfo();
    }

    private void OpenItemInfo()
    {
        if (m_info == null)
            return;
        ItemConfigInfo ic = null;
        // Picks the item id the same way ShowInfo does; a non-numeric Icon or an unknown id sends
        // no event.
        if (!string.IsNullOrEmpty(m_info.Icon) && m_info.Icon != "0")
        {
            uint id = 0;
            if (uint.TryParse(m_info.Icon, out id))
                ic = DataConfigItem.Singleton().getItemConfigInfo(id);
        }
        else
        {
            ic = DataConfigItem.Singleton().getItemConfigInfo(m_info.RewardList[0].id);
        }
        if (ic != null)
        {
            ShowUIInfo ui = new ShowUIInfo();
            ui.UIName = "UIItemInfoBox";
            ui.pSender = ic;
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, ui);
        }
    }
    
}
