/*
 * Shows the recording indicator m_root while a voice recording runs and hides it when the
 * recording completes. It starts hidden and listens for both chat events only while enabled.
 */
using UnityEngine;
using static zenvodor.protocol.ss2c;
using static GameEvent;

public class VoiceChatRecordingView : Controller {

    public UILabel m_label;
    public GameObject m_root;

    void Awake()
    {
        // Hidden from the start so the indicator appears only after a record-begin event.
        m_root.SetActive(false);
    }

    // Use this for initialization
    void Start () {
        m_label.text = Localization.Get("CHAT_50");
    }

    void OnEnable() 
    {
        // Begin and completed events are the only switches for m_root; an event missed while
        // disabled leaves it in its last state.
        RegistEvent(GameEvent.EventChat.EVENT_VOICE_RECORD_BEGIN, onVoiceRecordBegin);
        RegistEvent(GameEvent.EventChat.EVENT_VOICE_RECORD_COMPLETED, onVoiceRecordCompleted);
    }

    void OnDisable() 
    {
        UnRegistEvent(GameEvent.EventChat.EVENT_VOICE_RECORD_BEGIN, onVoiceRecordBegin);
        UnRegistEvent(GameEvent.EventChat.EVENT_VOICE_RECORD_COMPLETED, onVoiceRecordCompleted);
    }

    object onVoiceRecordCompleted(object pSender)
    {
        m_root.SetActive(false);
        return null;
    }

    object onVoiceRecordBegin(object pSender)
    {
        m_root.SetActive(true);
        return null;
    }


}
