/*
 * Wraps VoiceDataAndroid recording and playback, tracks whether each is running, and pauses the
 * global AudioListener while either runs. Start registers this GameObject's name with
 * VoiceDataAndroid and saves the initial pause state. OnRecordFinished and OnPlayFinished restore
 * that state, clear the matching flag and pass the file name to the public delegate.
 */
using UnityEngine;

namespace altavex{
public class VoiceController : MonoBehaviour{
    public delegate void RecordFinishedDelegate(string voiceFileName);
    public delegate void PlayFinishedDelegate(string filename);

    public bool IsRecordingVoice{
        get{ return mIsRecordingVoice; }
    }

    public bool IsPlayingVoice{
        get{ return mIsPlayingVoice; }
    }

    public void VoiceRecordingBegin(){
        if (mIsRecordingVoice == true)
            return;

        // Playback is stopped before recording, but mIsPlayingVoice stays true until
        // OnPlayFinished runs.
        if (mIsPlayingVoice == true)
            StopPlay();

        AudioListener.pause = true;

        mIsRecordingVoice = true;

        // A failed start rolls back both the pause state and the recording flag.
        if (!StartRecord()){
            AudioListener.pause = mPrevPauseState;
            mIsRecordingVoice = false;
        }
    }

    public void VoiceRecordingEnd(){
        if (mIsRecordingVoice == false)
            return;

        // The recording flag stays true until OnRecordFinished runs.
        StopRecord();
    }

    public void PlayVoiceFile(string voiceFileName){
        // Playback is refused while recording.
        if (mIsRecordingVoice)
            return;

        LogManager.Log("controller 播放" + voiceFileName);
 
        AudioListener.pause = true;

        // The flag is set only when StartPlay succeeds.
        if (StartPlay(voiceFileName)){
            mIsPlayingVoice = true;
        } else if (!mIsPlayingVoice) {
            // After a failed start, the pause is lifted only when nothing is playing, so a failed
            // second play leaves the current playback paused as before.
            AudioListener.pause = mPrevPauseState;
        }
    }

    void Start(){
        VoiceDataAndroid.SetRevMsgU3DObjectName(gameObject.name);

        // Saved once. Every restore returns to this value, not to the state before each call.
        mPrevPauseState = AudioListener.pause;
    }

    bool StartRecord(){
        return VoiceDataAndroid.StartRecord();
    }

    bool StopRecord(){
        return VoiceDataAndroid.StopRecord();
    }

    bool StartPlay(string voiceFileName){
        return VoiceDataAndroid.StartPlay(voiceFileName);
    }

    public string NameOfTheRecordedVoice(){
        return VoiceDataAndroid.NameOfTheRecordedVoice();
    }

    public bool StopPlay(){
        return VoiceDataAndroid.StopPlay();
    }

    public double RecordedTimeInterval(){
        return VoiceDataAndroid.RecordedTimeInterval();
    }

    void OnRecordFinished(string voiceFileName){
        AudioListener.pause = mPrevPauseState;

        mIsRecordingVoice = false;

        if (null != onRecordFinishedDelegate){
            onRecordFinishedDelegate(voiceFileName);
        }
    }

    void OnPlayFinished(string voiceFileName){
        AudioListener.pause = mPrevPauseState;

        mIsPlayingVoice = false;

        if (null != onPlayFinishedDelegate){
            onPlayFinishedDelegate(voiceFileName);
        }
    }

#region members
    /// <summary>
    /// These are the fields the properties return; writing them directly skips the pause handling.
    /// </summary>
    public bool mIsRecordingVoice;
    public bool mIsPlayingVoice;
    bool mPrevPauseState;

    public PlayFinishedDelegate onPlayFinishedDelegate;
    public RecordFinishedDelegate onRecordFinishedDelegate;
#endregion
}
}
