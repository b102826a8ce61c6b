/*
 * Shows a nitro tutorial hint when the car's second nitro level becomes usable, using the same
 * polling as the level-one step. Once 0.5 s have passed since enable, Update sends the stop event,
 * fills the nitro and shows the hint with the nitro-button callback, and undoes this if the
 * condition lapses first. Pressing the button resumes play, disables this object and clears its
 * guide flag.
 */
using UnityEngine;

public class GreenHand_Control_5_6 : GreenHand_Control_Base
{
    public GreenHand_Control_5_6()
    {

    }

    private bool IsActiveGreenHand;

    float CheckTiemr;

    void OnEnable()
    {
        CheckTiemr = 0;
    }


    /// <summary>
    /// Does not call base.Update, so SetNextFunction delays would never fire in this step.
    /// </summary>
    protected override void Update()
    {
        CheckTiemr += Time.deltaTime;
        if (m_Car == null || CheckTiemr < 0.5f)
        {
            return;
        }

        // Unlike the level-one step, the stop event here carries 0.2f, which its comment marks as
        // a slowdown rather than a stop.
        if (!IsActiveGreenHand && m_Car.GetIsEnableNextNo2() && m_Car.GetNo2Level() == 2)
        {
            IsActiveGreenHand = true;
            mIsActive = true;
            //减速
            SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_STOP, 0.2f);
            GreenHandNext_2();
        }

        else if (IsActiveGreenHand)
        {
            // The object stays enabled after this reset, so reaching level two again shows the
            // hint again.
            if (!m_Car.GetIsEnableNextNo2() || m_Car.GetNo2Level() != 2)
            {
                mIsActive = false;
                IsActiveGreenHand = false;
                m_GreenHandUI.SetClickNo2CallBack(null);
                SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_CONTINUE, 0);
                m_Hint.HideGreenHandHint();
            }
        }

    }


    void GreenHandNext_2()
    {
        string[] mText = new string[2];
        mText[0] = Localization.Get("GreenHand_19", true);
        mText[1] = Localization.Get("GreenHand_20", true);
        m_Hint.ShowGreenHandHint(Localization.Get("GreenHand_21", true), mText, 3);

        StartNo2ButtonCheck();
    }

    void GreenHandNext_20()
    {
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_CONTINUE, 0);
        gameObject.SetActive(false);
        m_Hint.HideGreenHandHint();
        transform.parent.SendMessage("ActiveGreenHand", gameObject, SendMessageOptions.DontRequireReceiver);

        GreenHandOver();
    }




    void StartNo2ButtonCheck()
    {
        //restore nito  完全能量
        m_Car.SetNo2(m_Car.mParameter.GetNo2MaxValue(), ERecoverNo2.None);

        m_GreenHandUI.SetClickNo2CallBack(ClickNo2CallBack);
    }

    void ClickNo2CallBack()
    {
        GreenHandNext_20();
    }
}
