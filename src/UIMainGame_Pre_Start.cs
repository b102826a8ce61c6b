/*
 * Runs the start countdown. The pre-start event shows the label, plays its audio and calls
 * ShowNextNumber at once. Each call shows StartNumber with the fade tween and repeats a second
 * later. At 0 it switches to the GO tweens for 1.5 s, then enables the throttle, starts the game
 * and hides this UI.
 */
using UnityEngine;

public class UIMainGame_Pre_Start : UIBase 
{
    public UILabel m_NumLabel;
    public TweenAlpha m_Action;
    
    public TweenAlpha m_GOAlpha;
    public TweenScale m_GOScale;

    public int StartNumber;

	// Use this for initialization
	public void Start () 
    {
        m_NumLabel.gameObject.SetActive(false);
	}

    void OnEnable()
    {
        RegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_PRE_START, OnHandlePreStart);
    }

    void OnDisable()
    {
        UnRegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_PRE_START, OnHandlePreStart);
    }

    private object OnHandlePreStart(object pSender)
    {
        m_NumLabel.gameObject.SetActive(true);
        Invoke("ShowNextNumber", 0);
        audio.Play();

        return null;
    }

    private void ShowNextNumber()
    {
        // With StartNumber 3 the sequence is 3, 2, 1 one second apart, then GO. StartNumber is
        // used up, so a second pre-start event goes straight to the final step.
        if (StartNumber > 0)
        {
            m_NumLabel.text = StartNumber.ToString();
            m_Action.ResetToBeginning();
            m_Action.Play(true);

            Invoke("ShowNextNumber", 1);
            StartNumber--;
        }
        else if (StartNumber == 0)
        {
            m_NumLabel.gameObject.SetActive(false);
            m_GOAlpha.gameObject.SetActive(true);
            m_GOAlpha.Play(true);
            m_GOScale.Play(true);
            Invoke("ShowNextNumber", 1.5f);
            StartNumber--;
        }
        else
        {
            SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_ENABLE_THROTTLE);
            SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_START);
            SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UIMainGame_Pre_Start");
        }
    }
}
