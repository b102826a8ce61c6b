/*
 * Settings screen whose return button hides it and shows the "UIMainGameStop" UI. The button
 * handler is registered in OnEnable and removed in OnDisable, so it is only bound while the screen
 * is active.
 */
using UnityEngine;

public class UIGameSetting : UIBase
{
  // Use this for initialization
  void Start ()
  {
  }

  void OnEnable ()
  {
    this.InitButtonMessage ( this.transform );
    RegistFunctionWithButtonID ( ButtonID.UIGameSet.ReturnButton, this.OnReturnGameClick );
  }

  void OnDisable()
  {
    UnRegistFunctionWithButtonID ( ButtonID.UIGameSet.ReturnButton, this.OnReturnGameClick );
  }

  private object OnReturnGameClick ( object arg )
  {
    SendEvent ( GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UIGameSetting" );
    SendEvent ( GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIMainGameStop" );
    return null;
  }
}
