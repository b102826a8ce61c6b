using UnityEngine;

public class Game_Audio_Delay : MonoBehaviour 
{
    public float mDelayTime;

    private AudioSource mAudio;
    private bool IsPlay;

	// Use this for initialization
	void Start () 
    {
        // The countdown begins in Start; the clip plays once, on the first frame mDelayTime falls
        // below zero.
        mAudio = this.audio;
        IsPlay = true;
	}
	
	// Update is called once per frame
	public void Update () 
    {
        if (!IsPlay)
        {
            return;
        }
        mDelayTime -= Time.deltaTime;
        if (mDelayTime < 0)
        {
            mAudio.Play();
            IsPlay = false;
        }
	}
}
