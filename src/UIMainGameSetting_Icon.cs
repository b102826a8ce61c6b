/*
 * One mode icon of UIMainGameSetting. Selection switches the whole GameObjects of the two sprites
 * on and off rather than their enabled flags. A click forwards this icon to the panel set by
 * InitWithFather, whose ClickSwitch reads the mode from this GameObject's name.
 */
using UnityEngine;
using Protocol = zenvodor.protocol;

public class UIMainGameSetting_Icon : MonoBehaviour
{
    public UISprite mEnable;
    public UISprite mDisable;

    private UIMainGameSetting m_Father;

    public void InitWithFather(UIMainGameSetting Father)
    {
        m_Father = Father;
    }

    public void SetIsSelect(bool IsSelect)
    {
        if (IsSelect)
        {
            mEnable.gameObject.SetActive(true);
            mDisable.gameObject.SetActive(false);
        }
        else
        {
            mEnable.gameObject.SetActive(false);
            mDisable.gameObject.SetActive(true);
        }
    }

    private void ClickIcon()
    {
        m_Father.ClickSwitch(this);
    }
}
