/*
 * Login screen whose buttons store a type in MycardUtil.iOSHongKongLoginType. TempLogin stores 0
 * and logs in at once, AccountLogin stores 1 and opens UIAccountHongKong, and FacebookLogin stores
 * 2 and calls IOSHongKongUtil.IOSFacebookLogin. Login checks the base lock, then raises the
 * tourist event for 0 and the shared login event for 1 and 2. ShowUI only records auto-login and
 * sends a total logout for other load types.
 */
using UnityEngine;

using static zenvodor.protocol.c2ss;
using zenvodor.protocol.fep2c;
using static zenvodor.protocol.ss2c;
using zenvodor.protocol.login;

public class UILoginHongKong : UILoginHKBase
{
    public GameObject m_TempLogin;
    public GameObject m_FacebookLogin;
    public GameObject m_AccountLogin;

    #region Enable && Disable...
    protected override void OnEnable()
    {
        base.OnEnable();
    }
    
    protected override void OnDisable()
    {
        base.OnDisable();
    }
    #endregion

    #region UILoginBase
    public override void ShowUI(object pSender)
    {
        this.SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_LOADING_TRANSPARENT, -1.0f);

        base.ShowUI(pSender);

        // When IOSHongKongUtil holds a token or MycardUtil holds an account, the temp button is
        // hidden. The other two are then placed at x = -300 and x = 300.
        if (!string.IsNullOrEmpty(IOSHongKongUtil.IOSFacebookAccountToken()) || !string.IsNullOrEmpty(MycardUtil.GetAccount()))
        {
            m_FacebookLogin.transform.localPosition = new Vector3(-300f, 0f, 0f);
            m_AccountLogin.transform.localPosition = new Vector3(300f, 0f, 0f);
            m_TempLogin.SetActive(false);
        }

        this.mIsAutoLogin = false;
        
        if (pSender != null && (int)pSender == (int)FightEnum.FightLoadType.AutoLogin)
        {
            this.mIsAutoLogin = true;
        }
        else
        {
            this.SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_TOTAL_LOGOUT);
        }
    }

    private object OnHandleLoginSuccess(object pSender)
    {
        this.Login();
        return null;
    }

    #endregion

    #region 平台SDK逻辑
    public void TempLogin()
    {
        LogManager.Log("TempLogin");

        MycardUtil.iOSHongKongLoginType = 0;

        this.Login();
    }

    public void AccountLogin()
    {
        LogManager.Log("AccountLogin");

        MycardUtil.iOSHongKongLoginType = 1;

        base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIAccountHongKong");
    }

    public void FacebookLogin()
    {
        LogManager.Log("FacebookLogin");

        MycardUtil.iOSHongKongLoginType = 2;

        IOSHongKongUtil.IOSFacebookLogin();
    }

    public override void Login()
    {
        if (!GetIsCanLogin())
            return;

        base.Login();

		// Any other stored value raises no event, although the lock and login flag are already
		// set.
		switch (MycardUtil.iOSHongKongLoginType)
		{
		case 0:
			this.SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_IOSHONGKONG_TOURSIT_LOGIN);
			break;
		case 1:
			this.SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_IOSHONGKONG_LOGIN);
			break;
		case 2:
			this.SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_IOSHONGKONG_LOGIN);
			break;
		default:
			break;
		}
    }
    #endregion
}
