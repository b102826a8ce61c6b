/*
 * Rewrites each car-type login reward whose cars the user already owns into the reward named by
 * its ChangeID, then shows the main interface when is_show is set and no relogin is in progress.
 * OnEnable and OnDisable are empty, so this class registers no handlers itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoginRewardDataManager : Controller
{
    public static bool is_show = false;

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    //响应已拥有新车型
    object OnListenUpdateCarList(object pSender)
    {
        LogManager.Log("[packet]OnListenUpdateCarList");
        DataUserCarPort port = DataUserManager.Singleton().GetUserCarPort();
        Dictionary<uint, LoginRewardConfigInfo> dic = DataConfigLoginReward.Singleton().infoDic;

        foreach (LoginRewardConfigInfo info in dic.Values)
        {
            if (info.MainType == (int)LoginRewardType.TYPE_CAR)
            {
                if (port.GetIsOwnCar(info.TypeArray))
                {
                    // Copy overwrites the entry's contents in place. The dictionary itself is not
                    // changed, so enumerating its values stays valid, and a missing ChangeID is
                    // only logged.
                    LoginRewardConfigInfo changeInfo = DataConfigLoginReward.Singleton().GetInfo(info.ChangeID);

                    if (changeInfo != null)
                        info.Copy(changeInfo);
                    else
                        LogManager.Log("LoginRewardDataManager::OnListenUpdateCarList - 错误ID:" + info.ChangeID);
                }
            }
        }

        LogManager.Log("is_show:" + is_show + " IsRelogin:" + NetReLoginFlow.Singleton().GetIsRelogin());

        if (is_show && !NetReLoginFlow.Singleton().GetIsRelogin())
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIMainInterface");
        }

        return null;
    }
}
