/*
 * Shows a rune gift window whose two items come from the first two goods of activity config 24,
 * logging an error when that config is missing.
 */
using UnityEngine;

public class UIRuneGift : UIBase
{
    public UIRuneGiftItem mItemA;
    public UIRuneGiftItem mItemB;

    public override void ShowUI(object pSender)
    {
        base.ShowUI(pSender);
        ActivityConfigInfo _Info = DataConfigActivity.Singleton().GetActivityConfigInfo(24);
        if (_Info != null)
        {
            mItemA.InitWithConfig(_Info.Goods[0], true);
            mItemB.InitWithConfig(_Info.Goods[1], true);
        }
        else
            Debug.LogError("Cant Find Target Activity Info: 24");
    }

    public void OnClickReturn()
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, name);
    }
}
