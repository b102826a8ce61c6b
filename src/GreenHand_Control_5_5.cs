/*
 * Shows a nitro tutorial hint when the car's first nitro level becomes usable. Update polls the
 * car once 0.5 s have passed since each enable, then pauses the game, fills the nitro and shows
 * the hint with the nitro-button callback. All of that is undone if the condition lapses before
 * the button is pressed. Pressing the button resumes play, disables this object and clears its
 * guide flag.
 */
using UnityEngine;

public class GreenHand_Control_5_5 : GreenHand_Control_Base
{
    public GreenHand_Control_5_5()
    {

    }

    private bool IsActiveGreenHand;
    float mActiveTimer;
    float CheckTiemr;

    void OnEnable()
    {
        CheckTiemr = 0;
    }


    /// <summary>
    /// The base timer is not ticked here; this step is driven only by polling the car's nitro
    /// state.
    /// </summary>
    protected override void Update()
    {
        CheckTiemr += Time.deltaTime;
        if (m_Car == null || CheckTiemr < 0.5f)
        {
            return;
        }

        if (!IsActiveGreenHand && m_Car.GetIsEnableNextNo2() && m_Car.GetNo2Level() == 1)
        {
            IsActiveGreenHand = true;
            mIsActive = true;
            SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_STOP, 2);
            GreenHandNext_2();
        }

        else if (IsActiveGreenHand)
        {
            // Leaving the state without a press unregisters the callback and resumes play, but
            // keeps the object enabled, so the hint can appear again.
            if (!m_Car.GetIsEnableNextNo2() || m_Car.GetNo2Level() != 1)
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
        mText[0] = Localization.Get("GreenHand_16", true);
        mText[1] = Localization.Get("GreenHand_17", true);
        m_Hint.ShowGreenHandHint(Localization.Get("GreenHand_18", true), mText, 3);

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
        // Registered after the nitro is refilled to its maximum, so the press the hint asks for
        // always has full energy behind it.
        m_GreenHandUI.SetClickNo2CallBack(ClickNo2CallBack);
    }

    void ClickNo2CallBack()
    {
        GreenHandNext_20();
    }
}
