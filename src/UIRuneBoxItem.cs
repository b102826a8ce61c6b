using UnityEngine;

/// <summary>
/// One slot of the combine screen. A null info means the slot is empty.
/// </summary>
public class UIRuneBoxItem : Controller
{
    public UILabel txt_tip;
    public UITexture tex_icon;
    public RuneInfo info;
    public uint id;
    public RegistFunction m_clickFun;
    public UISprite sprLock;
    public UISprite sprSelect;

    private bool isLock = false;
    private bool isSelect = false;

    void Start()
    {

    }

    void Update()
    {

    }

    public void ShowInfo(RuneInfo vInfo)
    {
        info = vInfo;
        if (info != null)
        {
            txt_tip.gameObject.SetActive(false);
            tex_icon.mainTexture = ResourcesManager.Singleton().LoadIconItemTexture(info.Icon);
            tex_icon.MakePixelPerfect();
        }
        // Always unlocks; the tip comes back only on an empty slot.
        this.Lock = false;
    }

    public void Clear()
    {
        info = null;
        txt_tip.gameObject.SetActive(true);
        txt_tip.text = Localization.Get("RUNE_3");
        tex_icon.mainTexture = null;
        Lock = false;
    }

    public void OnClickItem()
    {
        if (m_clickFun != null)
        {
            m_clickFun(this);
        }
    }

    /// <summary>
    /// Locking shows the lock sprite and hides the tip label; unlocking hides the sprite and shows
    /// the tip again on an empty slot.
    /// </summary>
    public bool Lock
    {
        get { return isLock; }
        set 
        { 
            isLock = value;
            sprLock.gameObject.SetActive(isLock);
            txt_tip.gameObject.SetActive(!isLock && info == null);
        }
    }

    public bool Select
    {
        get { return isSelect; }
        set 
        { 
            isSelect = value;
            sprSelect.gameObject.SetActive(isSelect);
        }
    }
}
