/*
 * Shows one career chapter card and sets whether the player can enter it. ShowRaceInfo sorts the
 * chapter into one of four states: locked forever, closed for lack of stars, newly unlocked, or
 * open. A newly unlocked chapter plays a timed unlock animation through UnlockLevel and
 * UnlockReady, and that step clears the user's unlock marker.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIChapterItemControl : Controller
{
    public UILabel raceName;
    public UILabel raceIntro;
    public UIButton raceButton;
    public UnityEngine.GameObject introButton;

    public UnityEngine.GameObject cupSprite;
    public UILabel unlockLabel;
    public UnityEngine.GameObject lockSprite;
    public UITexture bgTexture;

    public UnityEngine.GameObject unlockEffect;

    public UnityEngine.AudioClip audioClip_1;
    public UnityEngine.AudioClip audioClip_2;

    private UIScrollView scrollView;
    /// <summary>
    /// Whether the card may be entered, and also what chooses the click sound.
    /// </summary>
    public bool canEntry = false;

	void Start () 
    {
	    
	}
	
    /// <summary>
    /// totalStar is the player's total star count, and each chapter counts 30 stars.
    /// </summary>
    public void ShowRaceInfo(int index,ChapterInfo info,uint totalStar)
    {
        raceName.text = info.Name;
        if (info.LockEver)//这一章一直未解锁
        {
            lockSprite.SetActive(true);
            unlockLabel.text = Localization.Get("UICareerRaceControl114", true);
            cupSprite.SetActive(false);
            bgTexture.m_IsGray = true;
            canEntry = false;
            raceIntro.text = "0/30";
            bgTexture.GetComponent<UIWidget>().color = new Color(150f / 255f, 150f / 255f, 150f / 255f);
        }
        else//章节已开启
        {
            unlockLabel.text = Localization.Get("UICareerRaceControl115", true);
            // Chapters whose index is at or below totalStar / 30 show 30/30, and the next one
            // shows the remainder. With 75 stars, indexes 0 to 2 show 30/30 and index 3 shows
            // 15/30.
            raceIntro.text = (index <= totalStar / 30 ? 30 : (totalStar % 30)) + "/30";
            // The chapter opens when it has no star requirement (0) or the total reaches
            // Star_Open.
            if (info.Star_Open == 0 || totalStar >= info.Star_Open)
            {
                #region 是否是新解锁的章节
                ChapterInfo unlockChapter = DataUserManager.Singleton().GetUserInstance().unlockChapter;
                if (unlockChapter != null && unlockChapter.ID == info.ID)
                {
                    lockSprite.SetActive(true);
                    raceButton.SetEnable(false);
                    canEntry = false;
                    bgTexture.m_IsGray = true;
                    bgTexture.GetComponent<UIWidget>().color = new Color(150f / 255f, 150f / 255f, 150f / 255f);
                    // The grandparent's scroll view is frozen and the parent is drawn above its
                    // neighbours while the unlock plays. UnlockReady undoes both changes.
                    scrollView = transform.parent.parent.gameObject.GetComponent<UIScrollView>();
                    scrollView.enabled = false;
                    transform.parent.GetComponent<UIWidget>().depth = 3;
                    StartCoroutine(UnlockLevel(0.3f));
                    // Clearing the unlock marker makes the animation play only once.
                    DataUserManager.Singleton().GetUserInstance().ClearCompetitionUnlockInfo();
                }
                #endregion
                #region 关卡已经解锁
                else
                {
                    lockSprite.SetActive(false);
                    bgTexture.m_IsGray = false;
                    canEntry = true;
                    bgTexture.GetComponent<UIWidget>().color = new Color(255f / 255f, 255f / 255f, 255f / 255f);
                }
                #endregion
            }
            else//章节尚未开启
            {
                canEntry = false;
                lockSprite.SetActive(true);
                bgTexture.m_IsGray = true;
                raceIntro.text = "0/30";
                bgTexture.GetComponent<UIWidget>().color = new Color(150f / 255f, 150f / 255f, 150f / 255f);
            }
        }
        SetAudioClip();
    }


    /// <summary>
    /// Waits the given delay, plays the effect and hides the lock. It then waits the effect's own
    /// duration before making the card usable.
    /// </summary>
    private IEnumerator UnlockLevel(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        EffectHelper.play(unlockEffect);
        lockSprite.SetActive(false);
        SoundManager.Singleton().m_SoundEffect.Play("Sound_Unlock", -1);
        yield return new WaitForSeconds(EffectHelper.getDuration(unlockEffect));
        UnlockReady();
    }

    private void UnlockReady()
    {
        bgTexture.m_IsGray = false;
        bgTexture.GetComponent<UIWidget>().color = new Color(255f / 255f, 255f / 255f, 255f / 255f);
        raceButton.SetEnable(true);
        canEntry = true;
        scrollView.enabled = true;
        transform.parent.GetComponent<UIWidget>().depth = 0;
        // The sound is chosen again because canEntry has just changed to true.
        SetAudioClip();
    }

    /// <summary>
    /// Entry-allowed cards get audioClip_1 and blocked cards get audioClip_2.
    /// </summary>
    private void SetAudioClip()
    {
        UIPlaySound playSound = gameObject.GetComponent<UIPlaySound>();
        if (canEntry)
        {
            playSound.audioClip = audioClip_1;
        }
        else
        {
            playSound.audioClip = audioClip_2;
        }
    }

}
