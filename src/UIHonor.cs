/*
 * Shows the achievement stages for one achievement type, which is passed in as pSender. ShowUI
 * loads the stage configs and the player's progress for that type; if no progress exists, it
 * builds a zero-progress record. ShowList then reuses or creates one item per stage. Stages are
 * revealed in order up to and including the first one in progress, and later stages are hidden.
 * When an achievement change for the same type arrives, progress is reloaded and only visibility
 * is recomputed.
 */
using System.Collections.Generic;

using UnityEngine;
using static zenvodor.protocol.ss2c;


public class UIHonor : UIBase
{
    uint m_type;//称号类型
	public UIGrid m_grid;//称号上方列表
	public UIAchievementItem m_itemPrefab;
	public UILabel m_txt_title;//称号类型

	private DataAchievementInfo m_info;
	private List<AchievementConfigInfo> m_list = new List<AchievementConfigInfo>();
    private Dictionary<int, UIAchievementItem> m_item2Dic = new Dictionary<int, UIAchievementItem>();
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	}
    void OnEnable()
    {
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ACHIEVEMENT_CHANGE, new RegistFunction(OnAchievementChange));
    }

    void OnDisable()
    {
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ACHIEVEMENT_CHANGE, new RegistFunction(OnAchievementChange));
    }
    public override void ShowUI(object pSender)
    {
        // pSender must be a boxed uint, because unboxing it as any other type throws.
        m_type = (uint)pSender;
        m_list = DataConfigAchievement.Singleton().GetMainTypeList(m_type);
        m_info = AchievementDataManager.Singleton().GetAchievementInfo(m_type);
        // The title comes from the first config entry, so the type must have at least one stage.
        m_txt_title.text = m_list[0].Title;
        if (null == m_info)
        {
            BinAchievementData2C data = new BinAchievementData2C();
            data.type = (byte)m_type;
            data.achievement_stage = 0;
            data.drawAwardFlag = 0;
            data.progress_count = 0;
            m_info = new DataAchievementInfo(data);
        }
        ShowList();
    }

    private void ShowList()
    {
        UIAchievementItem item;
        bool show = true;
        for (int i = 0; i < m_list.Count; ++i)
        {
            if (!m_item2Dic.TryGetValue(i, out item))
            {
                item = CreateItem();
            }
            item.name = "item" + i;
            // m_info is shared by every item: its Config is switched to each stage before show and
            // IsActioning run, so both judge that stage.
            m_info.Config = m_list[i];
            item.show(m_info, m_list[i]);

            m_item2Dic[i] = item;

            item.gameObject.SetActive(show);
            // The stage in progress is still shown and only the stages after it are hidden; for
            // example, with four stages and the second in progress, the first two show and the
            // last two hide.
            if (m_info.IsActioning())
            {
                show = false;
            }
        }
        // Pooled items beyond the current list length, left over from a longer type, are hidden
        // rather than destroyed.
        foreach (KeyValuePair<int, UIAchievementItem> kv in m_item2Dic)
        {
            if (kv.Key >= m_list.Count)
            {
                kv.Value.gameObject.SetActive(false);
            }
        }

        m_grid.Reposition();
    }

    private void updateListShow()
    {
        UIAchievementItem item;
        bool show = true;
        for (int i = 0; i < m_list.Count; ++i)
        {
            // Only visibility is recomputed here; item contents and names stay as ShowList set
            // them.
            if (!m_item2Dic.TryGetValue(i, out item))
            {
                item = CreateItem();
            }

            item.gameObject.SetActive(show);
            m_info.Config = m_list[i];
            if (m_info.IsActioning())
            {
                show = false;
            }
        }
        m_grid.Reposition();
    }

	UIAchievementItem CreateItem()
	{
		UIAchievementItem item = (UIAchievementItem)GameObject.Instantiate(m_itemPrefab);
		GameObjectTool.AttachToFatherWithRestore(item.gameObject, m_grid.gameObject);
		NGUITools.SetLayer(item.gameObject, m_grid.gameObject.layer);
		return item;
	}

    public void OnClickExit()
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UIHonor");
    }

    object OnAchievementChange(object pSender)
    {
        RepAchievementChange rsp = pSender as RepAchievementChange;
        // Changes for other achievement types are ignored.
        if (rsp != null && rsp.type == m_type)
        {
            m_info = AchievementDataManager.Singleton().GetAchievementInfo(m_type);
            updateListShow();
        }
        return null;
    }
}
