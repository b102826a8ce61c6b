/*
 * Shows the rewards from a lottery draw as a paged grid of six items per page. ShowUI receives the
 * draw results and an activity id, and ShowAwardList turns each result into a reward config.
 * CreateItemInfo merges those configs by reward id into itemInfoDic, and CreateUI builds or reuses
 * one page object per six entries. Page buttons and the scroll view's centering are wired both
 * ways: a button centers a child by index, and a centered child sets the current page from its
 * name. Closing by the background is blocked until ShowLight runs 1.5 s after ShowUI.
 */
using UnityEngine;
using System.Collections.Generic;

public class UILotteryReward : UIBase
{
    public UIScrollView m_scrollView;
    public UIPackPage m_itemPrefab;

    public UILabel m_itemCount;
    public ShowCurrentPagePointsControl m_showPageScript;
    public GameObject m_light;
    /// <summary>
    /// Page objects are cached by page index and reused on later ShowUI calls instead of being
    /// instantiated again.
    /// </summary>
    Dictionary<int, UIPackPage> m_itemDic = new Dictionary<int, UIPackPage>();
    private UICenterOnChild m_CenterOnChild;

    List<zenvodor.protocol.ss2c.LottertInfo2C> tmpList = new List<zenvodor.protocol.ss2c.LottertInfo2C>();
    List<DataItemInfo> itemList = new List<DataItemInfo>();
    /// <summary>
    /// Keyed by reward id, so rewards with the same id add their amounts into one entry.
    /// </summary>
    Dictionary<uint, DataItemInfo> itemInfoDic = new Dictionary<uint, DataItemInfo>();

    /// <summary>
    /// Stays false until the delayed ShowLight runs, which keeps OnClickMaskBg from closing the
    /// window during the opening delay.
    /// </summary>
    bool canClick = false;
    uint actID = 0;
	private void Start()
	{
	}

    public override void ShowUI(object pSender)
    {

        // pSender must be an object[] with the result list at index 0 and a boxed uint activity id
        // at index 1; any other shape throws on the casts.
        object[] arr = (object[])pSender;
        tmpList = (List<zenvodor.protocol.ss2c.LottertInfo2C>)arr[0];
        actID = (uint)arr[1];

        m_showPageScript.ChangePage = OnClickChangePage;
        m_showPageScript.ShowSwitchButton = true;
        m_showPageScript.PageCount = 0;
        m_CenterOnChild = m_scrollView.GetComponent<UICenterOnChild>();
        m_CenterOnChild.OnCenterChanged = OnChangePage;
        ShowAwardList();

        Invoke("ShowLight",1.5f);
    }
    void ShowLight()
    {
        canClick = true;
        // Only the second TweenScale_Extern on m_light is played, so m_light needs at least two
        // such components or indexing throws.
        TweenScale_Extern[] ts = m_light.GetComponents<TweenScale_Extern>();
        if(ts[1] != null)
        {
            ts[1].enabled = true;
            ts[1].ResetToBeginning();
            ts[1].PlayForward();
        }
    }
    public void ShowAwardList()
    {
        itemInfoDic.Clear();
        int num = 0;
        int count = 0;
        foreach(var rewardItem in tmpList)
        {
            count = (int)rewardItem.count;
            LotteryConfigInfo2 config = DataConfigLottery2.Singleton().GetConfigInfo(rewardItem.lattice_idx,actID);

            // A split result gives one unit from the lattice's own config and the remaining count
            // - 1 from its Ex_ID config. For count 3 that is 1 base unit plus 2 extra units, and
            // num advances twice for that result.
            if(rewardItem.expend==1)
            {
                CreateItemInfo(num,1,config);

                num ++;
                count = count - 1;
                config = DataConfigLottery2.Singleton().GetConfigInfo(config.Ex_ID,actID);
                CreateItemInfo(num,count,config);
            }
            else
            {
                // A car reward is always replaced by its Ex_ID config before it is added.
                if(config.LotReward.type == (RewardType)RewardType.CAR)
                    config = DataConfigLottery2.Singleton().GetConfigInfo(config.Ex_ID,actID);

                CreateItemInfo(num,count,config);
            }

            num ++;

        }

        // Order follows the dictionary's enumeration, not the order of the draw results.
        itemList = new List<DataItemInfo>(itemInfoDic.Values);

        CreateUI();
    }

    /// <summary>
    /// Amount is count times the config value, cast to ushort, so totals above 65535 wrap. For
    /// example, count 2 with value 500 adds 1000.
    /// </summary>
    void CreateItemInfo(int k,int count,LotteryConfigInfo2 config)
    {
        DataItemInfo dataInfo;
        if( itemInfoDic.TryGetValue(config.LotReward.id , out dataInfo))
        {
            // For cars, logs the stored amount next to the amount about to be added.
            if(config.LotReward.type == (RewardType)RewardType.CAR)
                LogManager.Log(dataInfo.elem.amount +" ----" + (ushort)(count*(long)config.LotReward.value));
            dataInfo.elem.amount += (ushort)(count* (long)config.LotReward.value) ;
        }
        else
        {
            dataInfo = new DataItemInfo(
                new zenvodor.protocol.ss2c.NotifyItemListElem()
                {
                    amount = (ushort)(count*(long)config.LotReward.value),
                    item_type_idx = (uint)config.LotReward.id
                }
            );


            itemInfoDic.Add(config.LotReward.id , dataInfo);
        }
    }
    void CreateUI()
    {
        // Six items per page, rounded up: 13 items give ceil(13 / 6) = 3 pages.
        int page = Mathf.CeilToInt(itemList.Count / (float)6);
        UIPackPage pageObj;
        for( int i = 0 ; i < page ; ++ i )
        {
            if(!m_itemDic.TryGetValue(i , out pageObj))
            {
                pageObj = CreateItem();
                m_itemDic[i] = pageObj;
            }
            // OnChangePage parses the index back out of this name after its four-letter prefix, so
            // the prefix and the name format must stay in step.
            pageObj.name = "page" + i;
            pageObj.gameObject.SetActive(true);
            pageObj.m_page = i;
            pageObj.m_itemList = itemList;
            // Pages sit 2500 units apart on x, one after another along the scroll view.
            pageObj.transform.localPosition = new Vector3(2500*i , 45 , 0);
            pageObj.Show();
        }
        m_CenterOnChild.Recenter();
        m_itemCount.text = itemList.Count.ToString();
        m_showPageScript.PageCount = page;
    }

    UIPackPage CreateItem()
    {
        UIPackPage script = (UIPackPage)UIPackPage.Instantiate(m_itemPrefab);
        GameObjectTool.AttachToFatherWithRestore(script.gameObject , m_scrollView.gameObject);
        NGUITools.SetLayer(script.gameObject , m_scrollView.gameObject.layer);
        return script;
    }

    void OnClickChangePage(int m_Page)
    {
        // Takes the page number as the scroll view's child index, so child order must match page
        // order.
        m_CenterOnChild.CenterOn(m_scrollView.transform.GetChild(m_Page));
    }

    void OnChangePage(GameObject arg)
    {
        // Substring(4) skips the "page" prefix set in CreateUI, so "page2" gives 2.
        int num = int.Parse(arg.name.Substring(4));
        m_showPageScript.CurrentPage = num;
    }

    public void OnClickMaskBg()
    {
        if(!canClick)
            return ;
        SoundManager.Singleton().m_SoundEffect.Play(SoundID.BUTTON_NORMAL);
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI , name);
    }

}
