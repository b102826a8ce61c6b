using UnityEngine;

/// <summary>
/// The world league's grade awards: one item per grade of the league table that carries an award
/// (SubType above 0), named after the grade, showing whether it is reached, taken or to take; a
/// click asks for it (WorldMatchDataManager.ReqWorldAcceptAward, which refuses with its tip).
/// </summary>
public class UIWorldMatchAward : UIBase
{
    public UIGrid m_Grid;
    public GameObject m_ItemPrefab;

    void OnEnable()
    {
        RegistListen(GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)zenvodor.app.unit.UnitModType.UMT_grade_award_flag, OnHandleCharInfoChange);
    }

    void OnDisable()
    {
        UnRegistListen(GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)zenvodor.app.unit.UnitModType.UMT_grade_award_flag, OnHandleCharInfoChange);
    }

    void Start()
    {
        ShowList();
    }

    private object OnHandleCharInfoChange(object pSender)
    {
        ShowList();
        return null;
    }

    void ShowList()
    {
        for (int i = m_Grid.transform.childCount - 1; i >= 0; i--)
        {
            DestroyImmediate(m_Grid.transform.GetChild(i).gameObject);
        }
        DataUserInfo userInfo = DataUserManager.Singleton().GetUserInfo();
        foreach (WorldMatchCfg cfg in DataConfigWorldMatch.Singleton().m_InfoList)
        {
            if (cfg.SubType == 0)
            {
                continue;
            }
            GameObject item = (GameObject)Instantiate(m_ItemPrefab);
            item.transform.parent = m_Grid.transform;
            item.name = cfg.SubType.ToString();
            item.SetActive(true);
            string state = WorldMatchDataManager.Singleton().IsDrawAward(cfg.SubType) ? Localization.Get("WORLD_MATCH_25")
                : (cfg.SubType > userInfo.world_grade_show ? Localization.Get("WORLD_MATCH_16") : Localization.Get("WORLD_MATCH_33"));
            item.GetComponentInChildren<UILabel>().text = cfg.Name + " " + state;
            UIEventListener.Get(item).onClick = OnClickItem;
        }
        m_Grid.repositionNow = true;
    }

    void OnClickItem(GameObject item)
    {
        WorldMatchDataManager.Singleton().ReqWorldAcceptAward(uint.Parse(item.name));
    }

    public void OnClickReturn()
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, transform.name);
    }
}
