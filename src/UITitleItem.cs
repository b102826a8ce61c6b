/*
 * Draws one selectable entry in the title list. ShowInfo sets its honour config and label, Select
 * toggles the selected and unselected sprites, IsGetTitle shows a not-obtained label and hides
 * both selection sprites for titles not owned, and a click passes this item to ClickFun.
 */
using UnityEngine;
using static zenvodor.protocol.c2ss;

public class UITitleItem : Controller
{
    public UILabel txt_title;
    public UILabel txt_notGet;
    public UISprite spr_IsSelect;
    public UISprite spr_NotSelect;
    public UISprite spr_background;
    bool m_IsSelect = false;
    bool m_IsGetTitle = false;
    public bool Select
    {
        set
        {
            m_IsSelect = value;
            spr_IsSelect.gameObject.SetActive(m_IsSelect);
            spr_NotSelect.gameObject.SetActive(!m_IsSelect);
        }
        get
        {
            return m_IsSelect;
        }
    }
    public bool IsGetTitle
    {
        set
        {
            m_IsGetTitle = value;
            txt_notGet.gameObject.SetActive(!m_IsGetTitle);
            // Setting true leaves both selection sprites as they were; Select then decides which
            // one shows.
            if (!m_IsGetTitle)
            {
                spr_IsSelect.gameObject.SetActive(m_IsGetTitle);
                spr_NotSelect.gameObject.SetActive(m_IsGetTitle);
            }
        }
        get
        {
            return m_IsGetTitle;
        }
    }
    public HonorCfgInfo honor_cfg = null;
    public RegistFunction ClickFun = null;

    // Use this for initialization
    void Start()
    { }

    // Update is called once per frame
    void Update()
    {
    }

    public void ShowInfo(HonorCfgInfo vHonor_cfg)
    {
        // A null config is logged and the item keeps its previous config and label.
        if (vHonor_cfg == null)
        {
            LogManager.LogError("honnor_cfg is null");
            return;
        }
        honor_cfg = vHonor_cfg;
        txt_title.text = honor_cfg.Name;
    }


    public void OnClickItem()
    {
        if (ClickFun != null)
        {
            ClickFun(this);
        }
    }
}
