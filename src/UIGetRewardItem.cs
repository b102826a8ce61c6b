/*
 * RewardListInfo pairs a reward list with a callback, and its Get returns null for any
 * out-of-range index. UIGetRewardItem fills one row. show picks the icon and name from the config
 * table for the reward's type and adds " xN" to items and runes whose count is above 1.
 * OnClickItem opens the item info box for clickable rewards whose id is found in the item config.
 */
using System.Collections.Generic;
using UnityEngine;

public class RewardListInfo
{
  public List<RewardElemInfo> m_list = new List<RewardElemInfo>();
  public RegistFunction m_callback;

  public RewardElemInfo Get ( int index )
  {
    // For example, on a three-entry list index 3 or -1 returns null instead of throwing.
    if ( index >= m_list.Count || index < 0 ) return null;
    return m_list[index];
  }
}

public class UIGetRewardItem : Controller
{
  #region 属性
  public UILabel NameLabel;
  public UILabel ExtIntroLabel;
  public UITexture IconTexture;
  private RewardElemInfo m_info;

  #endregion


  #region 包含的一些方法
  /// <summary>
  /// 显示奖励条目的部分
  /// </summary>
  public void show ( RewardElemInfo info )
  {
    m_info = info;
    // A null reward returns early, leaving the row's earlier content on screen.
    if ( m_info == null ) return;

    switch ( m_info.type )
    {
      case RewardType.ATTR:
        // Attribute icons are loaded by the reward id converted to int and then to a string.
        IconTexture.mainTexture = ResourcesManager.Singleton ().LoadIconAttrTexture ( ( ( int ) m_info.id ).ToString () );
        NameLabel.text = AwardTool.GetTypeName ( m_info.id ) + info.value_str;
        break;
      case RewardType.GIRL:
        ModelConfigInfo modelConfInfo = DataConfigModel.Singleton ().GetModelConfigInfo ( m_info.id );
        IconTexture.mainTexture = ResourcesManager.Singleton ().LoadIconGirlTexture ( modelConfInfo.Icon );
        NameLabel.text = modelConfInfo.Name;
        break;
      case RewardType.CAR:
        CarConfigInfo carConfInfo = DataConfigCar.Singleton ().getCarConfigInfo ( m_info.id );
        IconTexture.mainTexture = ResourcesManager.Singleton ().LoadIconCarTexture ( carConfInfo.Icon );
        NameLabel.text = carConfInfo.Name;
        break;
      case RewardType.ITEM:
        ItemConfigInfo itemConfInfo = DataConfigItem.Singleton ().getItemConfigInfo ( m_info.id );
        IconTexture.mainTexture = itemConfInfo.mainTexture;
        // A count of 5 gives "name x5". A count of 1 or less shows the name alone.
        NameLabel.text = itemConfInfo.colorName + ( m_info.value > 1 ? " x" + m_info.value : string.Empty );
        break;

      case RewardType.Rune:
        MysticUnitCfgInfo tempMystic = DataConfigMysticUnit.Singleton ().GetCfgInfo ( m_info.id );
        IconTexture.mainTexture = ResourcesManager.Singleton ().LoadIconItemTexture ( tempMystic.Icon );
        NameLabel.text = tempMystic.Name + ( m_info.value > 1 ? " x" + m_info.value : string.Empty );
        break;

      default:
        // An unknown type only logs. The icon below is still resized and the intro label still
        // set.
        LogManager.Log ( "type = null" + m_info.type );
        break;
    }
    IconTexture.MakePixelPerfect ();
    // ExtIntroLabel is optional on the prefab.
    if ( ExtIntroLabel != null )
    {
      ExtIntroLabel.text = m_info.Ext_Intro_str;
    }

  }

  #endregion

  #region 按钮时间

  public void OnClickItem ()
  {
    // The id is looked up in the item config whatever the reward type is. An id not found there
    // makes the click do nothing.
    if ( m_info == null || m_info.canClick == false ) return;
    ItemConfigInfo item;
    item = DataConfigItem.Singleton ().getItemConfigInfo ( m_info.id );

    if ( item == null ) return;
    ShowUIInfo info = new ShowUIInfo ();
    info.UIName = "UIItemInfoBox";
    info.pSender = item;
    SendEvent ( GameEvent.UIEvent.EVENT_UI_SHOW_UI, info );
  }
  #endregion
}
