/*
 * One row in the rune picker: ShowInfo copies a rune's name, count, icon and description into its
 * widgets, the Select property toggles the selection box, and a click calls m_clickFun with this
 * row.
 */
using UnityEngine;

public class UIRuneListItem : Controller {

    public UILabel txt_name;
    public UILabel txt_attr;
    public UILabel txt_num;
    public UITexture tex_icon;

    public UISprite selBox;
    public bool isSelect;

    public RuneInfo info;

    public RegistFunction m_clickFun;

    void Start()
    {

    }

    void Update()
    {

    }

    public void ShowInfo(RuneInfo vInfo)
    {
        info = vInfo;
        // A null rune keeps the previous texts.
        if (info != null)
        {
            txt_name.text = info.Name;
            txt_num.text = info.count.ToString();
            tex_icon.mainTexture = ResourcesManager.Singleton().LoadIconItemTexture(info.Icon, true);
            tex_icon.suitPic = true;
            tex_icon.MakePixelPerfect();
            txt_attr.text = info.config.Intro;
        }
    }
    public bool Select
    {
        get { return isSelect; }
        set 
        { 
            isSelect = value;
            selBox.gameObject.SetActive(isSelect);
        }
    }

    public void OnClickItem()
    {
        if (m_clickFun != null)
        {
            m_clickFun(this);
        }
    }
}
