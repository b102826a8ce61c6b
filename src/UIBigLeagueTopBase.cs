/*
 * Base for the ranking panels. It accumulates rows from one or more reply chunks into m_top_list
 * and draws them into a grid of reusable rows, plus a separate row for the player. Subclasses send
 * a request and pass each chunk to OnHandleRankList, where the first chunk of a batch clears the
 * list and each row gets its rank from arrival order. A chunk marked finished triggers ShowList.
 * selfScore and selfRank feed the player's row, and disabling hides all grid rows.
 */
using UnityEngine;
using System.Collections.Generic;
using static zenvodor.protocol.ss2c;

public class UIBigLeagueTopBase : Controller
{
    public UIBigLeagueTopItem prefab_item;
    public UIBigLeagueTopItem selfItem;
    public UIGrid gird_item;
    protected uint selfScore;
    protected uint selfRank;

    /// <summary>
    /// Row cache keyed by list index, so a redraw reuses rows instead of instantiating them again.
    /// </summary>
    protected Dictionary<int, UIBigLeagueTopItem> m_itemDic = new Dictionary<int, UIBigLeagueTopItem>();
    protected List<TopBigLeagueInfo> m_top_list = new List<TopBigLeagueInfo>();

    /// <summary>
    /// True when the next chunk starts a new batch; the first chunk clears it and a finished chunk
    /// sets it again.
    /// </summary>
    protected bool needClear = true;

    void Start()
    {
        ShowList();
    }

    void Update()
    {

    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
        HideList();
    }

    protected void ShowList()
    {
        // The player's row is refreshed from selfScore and selfRank before the list rows are
        // redrawn.
        ShowSelfInfo();
        HideList();
        UIBigLeagueTopItem top = null;
        for (int i = 0, imax = m_top_list.Count; i < imax; ++i)
        {
            if (!m_itemDic.TryGetValue(i, out top))
            {
                top = CreateItem();
            }
            top.gameObject.SetActive(true);
            // Even rows get BG_B and odd rows BG_A.
            top.background.spriteName = i % 2 == 0 ? UITopRank.BG_B : UITopRank.BG_A;
            top.ShowInfo(m_top_list[i]);
            m_itemDic[i] = top;
        }
        gird_item.Reposition();
    }
    /// <summary>
    /// 把显示出来的Item隐藏掉
    /// </summary>
    protected void HideList()
    {
        // Only children that carry a ranking row component are hidden; other grid children are
        // left alone.
        for (int i = 0, imax = gird_item.transform.childCount; i < imax; ++i)
        {
            Transform trans = gird_item.GetChild(i);
            if (trans == null)
            {
                continue;
            }
            UIBigLeagueTopItem item = trans.GetComponent<UIBigLeagueTopItem>();
            if (item != null)
            {
                item.gameObject.SetActive(false);
            }
        }
    }

    protected UIBigLeagueTopItem CreateItem()
    {
        UIBigLeagueTopItem item = Instantiate(prefab_item) as UIBigLeagueTopItem;
        NGUITools.SetLayer(item.gameObject, gird_item.gameObject.layer);
        item.gameObject.AttachToFatherWithRestore(gird_item.gameObject);
        return item;
    }
    protected void ShowSelfInfo()
    {
        DataUserInfo info = DataUserManager.Singleton().GetUserInfo();
        TopBigLeagueInfo temp = new TopBigLeagueInfo();
        temp.char_idx = info.ID;
        temp.avatar_idx = info.pic_id;
        temp.char_name = info.UserName;
        temp.distance = selfScore;
        temp.rank = selfRank;
        selfItem.ShowInfo(temp);
    }

    protected void OnHandleRankList(int len, List<zenvodor.protocol.ss2c.BigLeagueRankItem> list, byte isFinish)
    {
        if (needClear)
        {
            m_top_list.Clear();
            needClear = false;
        }
        // len rows are read from list, so list must hold at least len entries.
        for (int i = 0; i < len; i++)
        {
            TopBigLeagueInfo temp = new TopBigLeagueInfo();
            temp.Init(list[i]);
            // Rank is the 1-based position across the whole batch: if the first chunk brought 20
            // rows, the first row of the next chunk gets rank 21.
            temp.rank = (uint)(m_top_list.Count + 1);
            m_top_list.Add(temp);
            if (temp.char_idx == DataUserManager.Singleton().GetUserInfo().ID)
            {
                // Only the distance is captured here; subclasses set selfRank from the reply.
                selfScore = temp.distance;
            }
        }

        // Until a chunk reports finish, the rows are only collected and the grid is not redrawn.
        if (isFinish != 0)
        {
            needClear = true;
            ShowList();
        }
    }
}
