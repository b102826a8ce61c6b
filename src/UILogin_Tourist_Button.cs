/*
 * On start, either hides the tourist button or moves the other button to TargetPosition. Both
 * happen when the login type is the account type or the platform has tourist login turned off.
 */
using UnityEngine;
using zenvodor.protocol.login;

public class UILogin_Tourist_Button : MonoBehaviour
{
    public Vector3 TargetPosition;

    public bool IsTouristButton;
    void Start()
    {
        if(IsTouristButton)
        {
            // The same condition is used in both branches, so the tourist button is hidden exactly
            // when the other button moves.
            if (GlobalValueManager.GetLoginType() == (int)LoginType.account || DataConfigAppMaster.Singleton().m_Info.GetPlatformTouristLogin() == false)
            {
                gameObject.SetActive(false);
            }
        }
        if (!IsTouristButton)
        {
            if (GlobalValueManager.GetLoginType() == (int)LoginType.account || DataConfigAppMaster.Singleton().m_Info.GetPlatformTouristLogin() == false)
            {
                gameObject.transform.localPosition = TargetPosition;
            }
        }
    }
}
