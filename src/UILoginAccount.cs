/// <summary>
/// Keeps exactly one of the UI_Login objects active at a time. The choice is an integer index that
/// arrives either as the ShowUI argument or through the page-change event that the account page
/// controllers raise with SendEvent.
/// </summary>
public class UILoginAccount : UIBase
{
    public UnityEngine.GameObject[] UI_Login;


    /// <summary>
    /// pSender must be a boxed int, or the cast throws. An index outside the array, such as -1,
    /// deactivates every page.
    /// </summary>
    public override void ShowUI(object pSender)
    {
        base.ShowUI(pSender);
        int index = (int)pSender;
        for (int i = 0; i < UI_Login.Length; ++i)
        {
            if (i == index)
                UI_Login[i].SetActive(true);
            else
                UI_Login[i].SetActive(false);
        }
    }


    #region EnableEvent

    private void OnEnable()
    {
        RegistEvent(GameEvent.UIEvent.EVENT_UI_CHANGE_IOSACCOUNT_LOGIN_PAGE, OnHandleShowLoginPage);
    }



    #endregion

    #region DisableEvent

    private void OnDisable()
    {
        UnRegistEvent(GameEvent.UIEvent.EVENT_UI_CHANGE_IOSACCOUNT_LOGIN_PAGE, OnHandleShowLoginPage);

    }


    #endregion

    #region EventCallBack

    /// <summary>
    /// Same selection as ShowUI: index 2 activates UI_Login[2] and deactivates all others. It is
    /// registered in OnEnable and removed in OnDisable.
    /// </summary>
    private object OnHandleShowLoginPage(object vArg)
    {
        int index = (int)vArg;
        for (int i = 0; i < UI_Login.Length; ++i)
        {
            if (i == index)
                UI_Login[i].SetActive(true);
            else
                UI_Login[i].SetActive(false);
        }
        return null;
    }

    #endregion

    public void ChangeToPage(int idx)
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_CHANGE_IOSACCOUNT_LOGIN_PAGE, idx);
    }

}
