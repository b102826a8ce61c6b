/*
 * Builds the girl purchase list once, in Start. It creates one UIGirlBuyItem per model type entry,
 * cached by index, and alternates the row backgrounds. Each row gets the owned girl's config when
 * one exists, and the base type config otherwise. The grid is repositioned once every row is
 * filled.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIGirlBuyListPanel : MonoBehaviour 
{
  public UIGirlBuyItem prefab_item;
  public UIGrid gird_list;
  public UILabel txt_title;

  private Dictionary<int, UIGirlBuyItem> m_itemDic = new Dictionary<int, UIGirlBuyItem>();
	// Use this for initialization
	void Start () 
  {
    txt_title.text = Localization.Get ( "GIRL_15" );
    this.ShowList ();
	}
	
	// Update is called once per frame
	void Update () 
  {
	  
	}

  private void ShowList()
  {
    List< ModelConfigInfo > m_girlList = DataConfigModel.Singleton().m_typeList;
    int count = m_girlList.Count;
    for ( int i = 0 ; i < count ; i++ )
    {
      UIGirlBuyItem item;
      // Rows are created only for indexes not yet cached.
      if ( !m_itemDic.TryGetValue ( i, out item ) )
      {
        item = CreateItem ();
      }
      m_itemDic[ i ] = item;
      // Even indexes get BG_B and odd indexes get BG_A.
      item.spr_bg.spriteName = i % 2 == 0 ? UITopRank.BG_B : UITopRank.BG_A;
      ModelConfigInfo t_config = m_girlList[ i ];
      if ( t_config != null )
      {
        DataGirlInfo t_info = CarGirlDataManager.Singleton().GetGirlInfo(t_config.MainID);
        if (t_info != null)
        {
          // For an owned girl, the config stored with her info replaces the base type config.
          t_config = t_info.m_Config;
        }
      }
      item.ShowInfo ( t_config );

      UIButtonMessage bm = item.btn_buy.GetComponent<UIButtonMessage> ();
      if ( bm != null )
      {
        // For example, index 0 gives the ButtonID "GirlItem_buy_0".
        bm.ButtonID = "GirlItem_buy_" + i;
      }
    }
    gird_list.Reposition ();
  }

  private UIGirlBuyItem CreateItem ()
  {
    UIGirlBuyItem tmpItem = ( UIGirlBuyItem ) Instantiate ( prefab_item );
    NGUITools.SetLayer ( tmpItem.gameObject, gird_list.gameObject.layer );
    GameObjectTool.AttachToFatherWithRestore ( tmpItem.gameObject, gird_list.gameObject );
    return tmpItem;
  }

  private void HideList ()
  {
    foreach ( UIGirlBuyItem item in m_itemDic.Values )
    {
      item.gameObject.SetActive ( false );
    }
  }
}
