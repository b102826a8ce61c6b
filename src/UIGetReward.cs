/*
 * Reward popup. ShowUI accepts a list of rewards, a single reward, or a RewardListInfo that also
 * carries a callback. Any other sender leaves the list empty and builds no rows. createList
 * removes the previous rows, creates one UIGetRewardItem per reward, and repositions the grid. The
 * OK button runs the stored callback and then hides the popup.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIGetReward : UIBase
{
  #region 属性
  public UIButton OKButton;
  public UIGrid ItemGrid;
  public UIGetRewardItem ItemPrefab;
  private int count;
  private RegistFunction m_callback;
  private List<RewardElemInfo> m_InfoList = new List<RewardElemInfo>();
  #endregion

  #region MonoBehaviour 以及 UIBase
  public override void ShowUI ( System.Object pSender )
  {
    // The list and RewardListInfo cases keep the caller's list object rather than a copy. The
    // Clear at the start of the next ShowUI therefore acts on that same object.
    m_InfoList.Clear ();
    base.ShowUI ( pSender );
    if ( pSender is List<RewardElemInfo> )
    {
      m_InfoList = pSender as List<RewardElemInfo>;
      createList ();
    }
    else if ( pSender is RewardElemInfo )
    {
      RewardElemInfo info = pSender as RewardElemInfo;
      m_InfoList.Add ( info );
      createList ();
    }
    else if ( pSender is RewardListInfo )
    {
      m_InfoList = ( pSender as RewardListInfo ).m_list;
      // The callback is assigned only in this branch.
      m_callback = ( pSender as RewardListInfo ).m_callback;
      createList ();
    }
  }
  #endregion

  #region 包含的一些方法
  private void createList ()
  {
    // The rows of an earlier showing go first, as the other list screens clear their grids;
    // DestroyImmediate so Reposition below sees only the new rows.
    for ( int i = ItemGrid.transform.childCount - 1 ; i >= 0 ; --i )
    {
      DestroyImmediate ( ItemGrid.transform.GetChild ( i ).gameObject );
    }
    count = m_InfoList.Count;
    // With no rewards the grid is left empty and is not repositioned.
    if ( count <= 0 ) return;

    for ( int i = 0 ; i < count ; ++i )
    {
      UIGetRewardItem item = CreateItem ( i );
    }
    ItemGrid.Reposition ();
  }

  private UIGetRewardItem CreateItem ( int index )
  {
    UIGetRewardItem tmpItem = ( UIGetRewardItem ) Instantiate ( ItemPrefab );
    GameObjectTool.AttachToFatherWithRestore ( tmpItem.gameObject, ItemGrid.gameObject );
    NGUITools.SetLayer ( tmpItem.gameObject, ItemGrid.gameObject.layer );
    // Rows are named "Item0", "Item1" and so on, by index.
    tmpItem.name = "Item" + index;
    tmpItem.show ( m_InfoList[index] );
    return tmpItem;

  }
  #endregion

  #region 按钮事件
  /// <summary>
  /// 关闭按钮
  /// </summary>
  public void OKButtonOnClick ()
  {
    LogManager.Log ( "按钮注册成功：点击确定按钮！" );
    if ( null != m_callback )
    {
      // The callback receives this popup before the hide event is sent.
      m_callback ( this );
    }
    SendEvent ( GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UIGetReward" );
  }
  #endregion
}
