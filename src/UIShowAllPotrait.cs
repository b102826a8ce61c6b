/*
 * Shows every default portrait in a scrolling grid and reports the tapped one's index to a
 * callback handed in through ShowUI. Start builds one item per portrait and names each by its
 * index, and the click handler parses that name back to the index. The next and previous buttons
 * scroll the view, and close hides the panel.
 */
using UnityEngine;

public class UIShowAllPotrait : UIBase {

    public GameObject itemPrefab;
    public GameObject nextBut;
    public GameObject preBut;
    public GameObject closeBut;
    public UIGrid grid;
    public UIScrollView scrollView;
    private RegistFunction m_CallBack;
    // Use this for initialization
    void Start()
    {
        InitScrollView();

        UIEventListener.Get(nextBut).onClick = OnClickNextBut;
        UIEventListener.Get(preBut).onClick = OnClickPreBut;
        UIEventListener.Get(closeBut).onClick = OnClickClosePanel;
    }
    /// <summary>
    /// 注意，更新的时候，必须传入参数
    /// </summary>
    /// <param name="pSender"></param>
    public override void ShowUI(object pSender)
    {
        if (pSender != null)
        {
            // A null pSender keeps the previous callback, so a panel shown again without one still
            // reports to the earlier receiver.
            m_CallBack = (RegistFunction)pSender;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 点击下一个
    /// </summary>
    /// <param name="arg"></param>
    void OnClickNextBut(GameObject arg)
    {
        // The two buttons use opposite signs of the same amount, so they move the view the same
        // distance in opposite directions.
        scrollView.Scroll(1.5f);
    }

    /// <summary>
    /// 点击前一个
    /// </summary>
    /// <param name="arg"></param>
    void OnClickPreBut(GameObject arg)
    {
        scrollView.Scroll(-1.5f);
    }

    /// <summary>
    /// 点击关闭当前面板
    /// </summary>
    /// <param name="arg"></param>
    void OnClickClosePanel(GameObject arg)
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UIShowAllPortrait");
    }

    /// <summary>
    /// 初始化滚动视窗
    /// </summary>
    private void InitScrollView()
    {
        {
            GameObject newItem;
            UITexture itemIcon;
            for (int i = 0; i < DataConfigGame.PlayerPortraitCount; i++)
            {
                // The item is named by the loop index, which OnClickSelectionPotrait later parses
                // back.
                newItem = CreateNewItem(i);
                itemIcon = newItem.GetComponentInChildren<UITexture>();
                itemIcon.mainTexture = ResourcesManager.Singleton().LoadDefaultPortraitTextureIconInResources(i.ToString());
                UIEventListener.Get(newItem).onClick = OnClickSelectionPotrait;
            }
        }
        // Called once after all items are parented, so the grid lays them out together.
        grid.Reposition();
    }

    /// <summary>
    /// 创建一个新的Item
    /// </summary>
    /// <returns></returns>
    private GameObject CreateNewItem(int itemID)
    {
        if (itemPrefab == null)
        {
            Debug.LogError("Waring:NO Item Prefab!");
            return null;
        }

        GameObject item = (GameObject)Instantiate(itemPrefab);
        item.transform.parent = grid.transform;
        // Puts the item and its children on the grid's layer.
        NGUITools.SetLayer(item, grid.gameObject.layer);
        // The grid.Reposition call after the loop lays the items out, so this start position is
        // not where they end up.
        item.transform.localPosition = Vector3.one;
        item.transform.localScale = Vector3.one;
        item.name = itemID.ToString();
        return item;
    }

    /// <summary>
    /// 选择头像
    /// </summary>
    /// <param name="arg"></param>
    private void OnClickSelectionPotrait(GameObject arg)
    {
        Debug.Log("当前头像索引：" + int.Parse(arg.name));
        if (m_CallBack != null)
        {
            // The index comes from the item name set in CreateNewItem.
            m_CallBack.Invoke(int.Parse(arg.name));
        }
    }
}
