/*
 * Builds the profile screen's achievement tab. It makes one UIAchievementItem row per main type in
 * the config list, pairs each with the player's record from AchievementDataManager or a zeroed
 * placeholder, sorts the rows and orders the grid by renaming them. Rows already under the grid
 * are reused by index, and ItemPrefab is instantiated only for extra rows. On an upgrade message
 * the tab plays a coin effect and refreshes the row, then either flies a finished row off screen
 * before re-sorting or re-sorts at once. The row lists are cleared on disable and rebuilt on
 * enable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using zenvodor.protocol;
using static zenvodor.protocol.ss2c;
using static zenvodor.protocol.c2ss;
using UnityEngine;

public class UIProfileAchievement : Controller
{

    public UIScrollView ScrollView;
    public UIGrid m_grid;
    public UIAchievementItem ItemPrefab;


    //---------------------  
    private int num;
    private TitlePanelControl titlePanel;

    /// <summary>
    /// Records shown as rows, in the order CreateList assigns rows to them.
    /// </summary>
    private List<DataAchievementInfo> m_ShowList = new List<DataAchievementInfo>();
    /// <summary>
    /// Keyed by main type; a type listed more than once in the config list still gets one row.
    /// </summary>
    private Dictionary<uint, DataAchievementInfo> m_InfoDic = new Dictionary<uint, DataAchievementInfo>();
    /// <summary>
    /// Main type to row, used by the change handler and resetSort.
    /// </summary>
    private Dictionary<uint, UIAchievementItem> m_itemDic = new Dictionary<uint, UIAchievementItem>();
    /// <summary>
    /// Grid child index to existing row, so CreateList reuses rows before instantiating new ones.
    /// </summary>
    private Dictionary<int, UIAchievementItem> m_item2Dic = new Dictionary<int, UIAchievementItem>();
    private List<AchievementConfigInfo> m_configList = new List<AchievementConfigInfo>();

    // Use this for initialization
    void Start()
    {
        // The title panel of the UIProfile two levels up is the target of the coin effect.
        titlePanel = this.transform.parent.parent.gameObject.GetComponent<UIProfile>().m_TitlePanelControl;	
    }

    void Awake()
    {
        // Holds the config manager's own list, not a copy.
        m_configList = DataConfigAchievement.Singleton().m_InfoList;
    }


    // Update is called once per frame
    void Update()
    {

    }

    void OnEnable()
    {
        AchievementDataManager.Singleton().clearNewList();

        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ACHIEVEMENT_CHANGE, OnAchievementChange);
        // Indexes the rows already under the grid so CreateList can reuse them.
        for (int i = 0; i < m_grid.GetChildList().size; i++)
        {
            m_item2Dic[i] = m_grid.GetChild(i).GetComponent<UIAchievementItem>();
        }
        showList();
    }

    void OnDisable()
    {
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ACHIEVEMENT_CHANGE, OnAchievementChange);
        m_InfoDic.Clear();
        m_ShowList.Clear();
    }

    private void showList()
    {
        for (int i = 0; i < m_configList.Count; i++)
        {
            AchievementConfigInfo cfg = m_configList[i];
            DataAchievementInfo data;          


            // Once a main type has a row, its later configs are skipped.
            if (m_InfoDic.TryGetValue(cfg.MainType, out data))
            {
                continue;
            }
            data = AchievementDataManager.Singleton().GetAchievementInfo(cfg.MainType);
            // With no record yet, a placeholder at stage 0 with zero progress and no claimed award
            // stands in.
            if (data == null)
            {
                //1.没有数据的才会出现，只管最开始的
                BinAchievementData2C temp = new BinAchievementData2C();
                temp.type = (byte)cfg.MainType;
                temp.achievement_stage = (byte)0;
                temp.drawAwardFlag = (byte)0;
                temp.progress_count = (uint)0;
                data = new DataAchievementInfo(temp);
                m_ShowList.Add(data);
                m_InfoDic[cfg.MainType] = data;
            }
            else
            {
                // When the claimed flag is already past this config's stage, nothing is stored, so
                // the next config of the same main type is tried.
                if (data.Elem.drawAwardFlag <= cfg.Progress)//已经领到最新的，但又没完成后面的，比如：连续23天已领取，但是25天任务未完成
                {
                    // The record is shared with the honour page, which leaves it on the stage it
                    // drew last: the row goes back to the achievement's current stage.
                    data.Config = DataAchievementInfo.GetCurConfig(data.Elem);
                    m_ShowList.Add(data);
                    m_InfoDic[cfg.MainType] = data;
                }
            }
        }
        // The row count is taken before sorting; sorting does not change it.
        num = m_ShowList.Count;

        m_ShowList.Sort(new AchievementDataSort());
        CreateList(num);

    }

    object OnAchievementChange(object pSender)
    {
        AchievementDataManager.Singleton().clearNewList();
        RepAchievementChange change = pSender as RepAchievementChange;
        if (change != null)
        {
            if (change.updata_event == 3)//为3代表有成就升级，1、2是任务状态刷新
            {
                uint mainType = change.type;

                AchievementConfigInfo config = DataConfigAchievement.Singleton().GetAchievementConfigInfo(mainType, change.praise_stage);
                if (config != null)
                {
                    // The coin effect plays before the row is redrawn.
                    PlayGainAwardEff(m_itemDic[mainType]);

                    DataAchievementInfo data = AchievementDataManager.Singleton().GetAchievementInfo(mainType);
                    if (data != null)
                    {
                        // The row goes on to the stage after the claimed one (its own handler, after
                        // this one, keeps the config it is given here).
                        m_itemDic[mainType].show(data, data.Config);
                        // A finished row flies off and resetSort runs after the tween; otherwise
                        // the grid is re-sorted at once.
                        if (data.IsFinished())
                        {
                            PlayFlyOutScreen(m_itemDic[mainType]);
                        }
                        else
                        {
                            resetSort();
                        }
                    }
                }
            }
        }
        return null;
    }

    //---------------------  
    void CreateList(int num)
    {
        // With nothing to show, the grid is neither repositioned nor sorted.
        if (num == 0)
            return;

        for (int i = 0; i < num; i++)
        {
            DataAchievementInfo item = m_ShowList[i];
            UIAchievementItem profile;
            if (m_item2Dic.TryGetValue(i,out profile) == false)
            {
                profile = CreateItem();
            }
            // Temporary name; resetSort renames every row right after.
            profile.name = "item"+i;
            m_itemDic[item.MainType] = profile;
            profile.show(item, item.Config);
        }

        m_grid.Reposition();
        ScrollView.ResetPosition();
        resetSort();
    }
    /// <summary>
    /// Renames rows "a0", "a1"… for claimable, "b…" for in progress and "c…" for finished, so the
    /// alphabetic grid sort puts claimable first and finished last, keeping m_ShowList order within
    /// each group.
    /// </summary>
    void resetSort()//重新排序item
    {
        uint unfinished = 0;
        uint canDrawNUm = 0;
        uint HaveFinished = 0;

        for (int i = 0; i < m_ShowList.Count; i++)
        {
            DataAchievementInfo item = m_ShowList[i];
            UIAchievementItem profile = m_itemDic[item.MainType];

            if (profile)
            {
                // Resets x to 0, which undoes the sideways offset left by PlayFlyOutScreen.
                profile.transform.localPosition = new Vector3(0, profile.transform.localPosition.y, profile.transform.localPosition.z);

                if (item.IsFinished())//已完成
                {
                    profile.name = "c" + HaveFinished.ToString();
                    HaveFinished++;
                }
                else if (item.IsCanDraw())//可领取
                {
                    profile.name = "a" + canDrawNUm.ToString();
                    canDrawNUm++;
                }
                else//未完成
                {
                    profile.name = "b" + unfinished.ToString();
                    unfinished++;
                }
            }
        }
        m_grid.repositionNow = true;
        m_grid.sorting = UIGrid.Sorting.Alphabetic;
        m_grid.Reposition();
    }

    UIAchievementItem CreateItem()
    {
        UIAchievementItem profile = (UIAchievementItem)UnityEngine.GameObject.Instantiate(ItemPrefab);

        GameObjectTool.AttachToFatherWithRestore(profile.gameObject, m_grid.gameObject);
        NGUITools.SetLayer(profile.gameObject, m_grid.gameObject.layer);

        return profile;
    }
    

    //----------------------------------------------------
    private void PlayGainAwardEff(UIAchievementItem item)
    {
        if (item == null)
            return;
        // The same duration sets the effect's lifetime, its flight and the delayed gold-icon
        // pulse.
        float moveTime = 0.3f;
        Vector3 startPos = item.coinSprite.transform.position;

        GameObject effobj = Instantiate(ResourcesManager.Singleton().LoadGameEffectObj(EffectID.GAIN_GOLD)) as GameObject;
        effobj.AddComponent("EffectAutoDestroy");
        effobj.GetComponent<EffectAutoDestroy>().TimeOut = moveTime;

        GameObjectTool.AttachToFatherWithRestore(effobj, this.gameObject);
        NGUITools.SetLayer(effobj, this.gameObject.layer);

        effobj.transform.position = new Vector3(startPos.x, startPos.y, -3);

        Hashtable ht = new Hashtable();
        Vector3 endPos = titlePanel.m_goldIcon.transform.position;
        // Keeps the effect's own z while moving it to the gold icon's x and y.
        ht.Add("position", new Vector3(endPos.x, endPos.y, effobj.transform.position.z));
        ht.Add("time", moveTime);
        ht.Add("easeType", iTween.EaseType.easeOutSine);

        iTween.MoveTo(effobj, ht);

        Invoke("PlayGoldEff", moveTime);
    }
    void PlayGoldEff()
    {
        // Called by name through Invoke in PlayGainAwardEff.
        titlePanel.PlayGoldScale(true);
    }

    private void PlayFlyOutScreen(UIAchievementItem item)
    {
        if (item == null)
            return;

        float moveTime = 0.4f;
        Vector3 startPos = item.transform.localPosition;

        // A local point one panel-width to the left, converted to world space, so the row slides
        // fully out of the view.
        Vector3 endpos = item.transform.TransformPoint(-ScrollView.panel.GetViewSize().x, 0, 0);

        Hashtable ht = new Hashtable();
        ht.Add("position", endpos);
        ht.Add("time", moveTime);
        ht.Add("easeType", iTween.EaseType.easeOutSine);

        iTween.MoveTo(item.gameObject, ht);

        // Sorting runs 0.2 s after the slide ends; resetSort also puts the row back at x 0.
        Invoke("resetSort", moveTime + 0.2f);
    }
}
