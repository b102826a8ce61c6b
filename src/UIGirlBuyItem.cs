/*
 * One row of the girl purchase list. ShowInfo sets the icon and intro from the config and looks up
 * owned-girl info by MainID. ShowDetail then picks the button text, remaining count and price; a
 * null config blanks the row. OnClickBuy calls CheckGirl when there is no info and ReqBuyGirl
 * otherwise. While enabled, the row listens for GIRL_UPDATE and refreshes when the event carries
 * its MainID.
 */
using UnityEngine;

public class UIGirlBuyItem : Controller
{
  public UISprite spr_bg;
  public UITexture tex_girl_icon;
  public UITexture tex_cost_icon;
  public UILabel txt_cost;
  public UILabel txt_intro;
  public UILabel txt_use_time;
  public UILabel txt_btn_name;
  public UIButton btn_buy;

  private DataGirlInfo m_info;
  private ModelConfigInfo m_config;
	// Use this for initialization
	void Start () 
  {
	
	}
	
	// Update is called once per frame
	void Update () 
  {
	
	}

  void OnEnable()
  {
    RegistEvent ( GameEvent.EventGirl.GIRL_UPDATE, OnGirlUpdate );
  }

  void OnDisable()
  {
    UnRegistEvent ( GameEvent.EventGirl.GIRL_UPDATE, OnGirlUpdate );
  }

  public void ShowInfo( ModelConfigInfo t_config )
  {
    m_config = t_config;
    if ( m_config != null )
    {
      tex_girl_icon.mainTexture = ResourcesManager.Singleton ().LoadIconGirl2Texture ( m_config.Icon );
      tex_girl_icon.MakePixelPerfect ();
      txt_intro.text = m_config.Intro2;

      m_info = CarGirlDataManager.Singleton ().GetGirlInfo ( m_config.MainID );

      this.ShowDetail ();
    }
    else
    {
      tex_girl_icon.mainTexture = null;
      tex_cost_icon.mainTexture = null;
      txt_cost.text = string.Empty;
      txt_intro.text = string.Empty;
      txt_use_time.text = string.Empty;
      txt_btn_name.text = string.Empty;
    }
  }

  private void ShowDetail()
  {
    if ( m_info != null ) 
    {
      //已获得
      if( m_info.m_Elem.remainTimes > 0 )
      {
        txt_use_time.gameObject.SetActive ( true );
        txt_use_time.text = string.Format ( Localization.Get ( "GIRL_16" ), m_info.m_Elem.remainTimes );
        txt_btn_name.text = Localization.Get ( "GIRL_18" );
        btn_buy.SetEnable ( false );
      }
      //可购买
      else
      {
        txt_use_time.gameObject.SetActive ( false );
        txt_btn_name.text = Localization.Get ( "GIRL_17" );
        btn_buy.SetEnable ( true );
      }

      //再次购买价格
      if ( m_info.m_Elem.buy_times >= m_config.BuyCostTimes )
      {
        tex_cost_icon.mainTexture = ResourcesManager.Singleton ().LoadIconAttrTexture ( m_config.BuyCostType2.ToString () );
        txt_cost.text = m_config.BuyCostValue2.ToString ();
      }
      else
      {
        tex_cost_icon.mainTexture = ResourcesManager.Singleton ().LoadIconAttrTexture ( m_config.BuyCostType.ToString () );
        txt_cost.text = m_config.BuyCostValue.ToString ();
      }
    }
    else
    {
      // Without owned info the button is enabled, and the cost icon and text keep whatever they
      // held before.
      btn_buy.SetEnable ( true );
      txt_use_time.gameObject.SetActive ( false );
      txt_btn_name.text = Localization.Get ( "GIRL_19" );
    }
  }

  public void OnClickBuy ()
  {
    LogManager.Log ( "点击购买按钮" );

    if( m_info == null )
    {
      // CheckGirl receives the config directly, since there is no info id to send.
      CarGirlDataManager.Singleton ().CheckGirl ( m_config );
    }
    else
    {
      CarGirlDataManager.Singleton ().ReqBuyGirl ( m_info.id, 1, true );
    }
  }

  private object OnGirlUpdate ( object pSender )
  {
    // The sender is unboxed as uint, so an event carrying any other boxed type throws here.
    if ( m_config != null && m_config.MainID == ( uint ) pSender )
    {
      m_info = CarGirlDataManager.Singleton ().GetGirlInfo ( m_config.MainID );
      ShowDetail ();
    }
    return null;
  }
}
