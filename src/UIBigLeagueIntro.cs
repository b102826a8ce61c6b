/*
 * Intro dialog that sets its title and adds one localized text block to a text list. Its scroll
 * value is reset to 0 both when it is filled and each time it is enabled.
 */
using UnityEngine;

public class UIBigLeagueIntro : UIBase
{
    public UILabel txt_title;
    public UITextList textList;
    void Start()
    {
        txt_title.text = Localization.Get("BIG_LEAGUE_1");
        Init(Localization.Get("UIActivity_81"));
    }
    void Update()
    {

    }
    void OnEnable()
    {
        textList.scrollBar.value = 0;
    }

    public void Init(string str)
    {
        textList.Add(str);
        textList.scrollBar.value = 0;
        UIScrollBar bar = textList.scrollBar as UIScrollBar;
        if (bar != null)
        {
            // A bar size of 1 means the text fits, so the bar is made invisible; any other size
            // shows it.
            textList.scrollBar.alpha = bar.barSize == 1 ? 0 : 1;
        }
    }

    public void OnClickClose()
    {
        LogManager.Log("点击按钮-OnClickClose");
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, transform.name);

    }
}
