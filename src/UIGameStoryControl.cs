/*
 * Steps through a story sequence for an instance ID. ShowUI loads that instance's entries and
 * starts at the first one. Each click follows Next_ID to the entry with that ID and redraws the
 * text, button label and background. A Next_ID of -1 ends the story by showing the UI named in
 * Return_ID. A Next_ID with no matching entry hides "UIGameStoryInterface".
 */
using UnityEngine;
using System.Collections.Generic;

public class UIGameStoryControl : UIBase
{
  public UILabel m_StoryTextLabel;
  public UILabel m_ButTextLabel;
  public GameObject m_Button;
  public UITexture m_BgTexture;
  public TypewriterEffect m_TextEff;

  private StoryConfigInfo m_TempStory;
  private List<StoryConfigInfo> m_StroryConfigInfos;
  // Use this for initialization
  void Start()
  {
    UIEventListener.Get ( m_Button ).onClick = OnClickNextButton;
  }

  // Update is called once per frame
  void Update()
  {
  }

  public override void ShowUI ( System.Object pSender )
  {
    // The sender must be a boxed uint; any other type throws on the cast.
    uint argInstID = (uint)pSender;
    m_StroryConfigInfos = DataConfigStory.Singleton ().GetConfigInfoByInstID ( argInstID );
    // At least one entry is needed; an empty list throws here.
    m_TempStory = m_StroryConfigInfos [ 0 ];
    RefreshPanel ();
  }

  private void RefreshPanel()
  {
    // The typewriter effect is switched off first and switched on again only after new text is
    // set. When there is no entry, it stays off.
    m_TextEff.enabled = false;
    if ( m_TempStory != null )
    {
      m_StoryTextLabel.text = m_TempStory.Txt;
      this.SetButtonText ( m_TempStory.But_Txt );
      m_BgTexture.mainTexture = ResourcesManager.Singleton ().LoadIconGirlTexture ( m_TempStory.Icon.ToString (), true );
      m_TextEff.enabled = true;

      if ( m_TempStory.Speak != 0 )
      {
      }
    }
    else
    {
      SetButtonText ( Localization.Get ( "UIGameStoryControl_1" ) );
    }
  }

  private void OnClickNextButton ( GameObject arg )
  {
    if ( m_TempStory != null )
    {
      if ( m_TempStory.Next_ID == -1 )
      {
        ShowUIInfo argInfo = new ShowUIInfo ();
        if ( m_TempStory.Return_ID == "UIBuyCarInterface" )
        {
          argInfo.UIName = "UIBuyCarInterface";
        }
        else if ( m_TempStory.Return_ID == "UIUpdateCarInterface" )
        {
          argInfo.UIName = "UIUpdateCarInterface";
          // The update-car screen receives the current car's parameters as its sender; the other
          // targets get none.
          argInfo.pSender = UICarPort.Singleton().GetCurrentCar().m_CarParmmeter;
        }
        else
        {
          argInfo.UIName = m_TempStory.Return_ID;
        }

        SendEvent ( GameEvent.UIEvent.EVENT_UI_SHOW_UI, argInfo );
        return;
      }
      else
      {
        // The lookup is by entry ID, not list position. If no entry has that ID, the result is
        // null and the screen is hidden below.
        m_TempStory = GetStoryConfigByID ( m_TempStory.Next_ID );
      }
    }

    if ( m_TempStory != null )
    {
      RefreshPanel ();
      return;
    }
    SendEvent ( GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UIGameStoryInterface" );                
  }

  private StoryConfigInfo GetStoryConfigByID ( int ID )
  {
    for ( int i = 0; i < m_StroryConfigInfos.Count; i++ )
    {
      if ( m_StroryConfigInfos[i].ID == ID ) return m_StroryConfigInfos[i];
    }
    return null;
  }

  private void SetButtonText ( string argString )
  {
    m_ButTextLabel.text = argString;
    // An empty string leaves the background width as it was.
    if ( argString.Length > 0 )
    {
      // The background is 387 wide at a label width of 144 and changes one for one with the label.
      // For example, a label width of 200 gives 443.
      m_Button.transform.FindChild ( "Background" ).GetComponent<UISprite> ().width = 387 + ( m_ButTextLabel.width - 144 );
      m_ButTextLabel.GetComponent<UIAnchor> ().enabled = true;
    }
  }

}
