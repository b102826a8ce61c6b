/*
 * Rolls a digit display: a small set of sprites take turns showing the next digit 0-9 while their
 * position tweens move the old digit out and the new one in. Start schedules the first NextShow
 * and caches every sprite's TweenPosition. Each OnAniOver call either stops, when the target digit
 * has been reached, or schedules ResetNextShow, which re-aims the tweens and calls NextShow for
 * the next digit. Once GoToName sets a target, each step lengthens the tween time by weaken so the
 * roll slows before stopping.
 */
using UnityEngine;
using System.Collections.Generic;

public class UINumberRoll : MonoBehaviour {
    
    private static string[] SpriteName = { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9" };

    public UISprite[] SpriteList;

    private List<string> mSpriteName;

    public float init_dur = 0.1f;

    private float cur_dur = 0.5f;

    public float spaceTime = 0.005f;

    public float weaken = 0.02f;

    private List<TweenPosition> mAniList = new List<TweenPosition>();

    /// <summary>
    /// Starts at -1 so the first NextShow makes it 0 and writes digit 0.
    /// </summary>
    public int mCurrentIndex = -1;

    private string targetName = string.Empty;

    // Use this for initialization
    void Start () {
        Invoke("NextShow", 0.12f);
        mSpriteName = new List<string>(SpriteName);

        for (int i=0;i<SpriteList.Length;i++)
        {
            TweenPosition tween = SpriteList[i].GetComponent<TweenPosition>();
            tween.duration = init_dur;
            mAniList.Add(tween);
        }
    }

    public void OnAniOver()
    {
        if(CheckTarget())
        {
            return;
        }
        Invoke("ResetNextShow", spaceTime);
    }

    void ResetNextShow()
    {
        SpriteList[(mCurrentIndex + 1) % SpriteList.Length].transform.localPosition = new Vector3(0, 164, 0);
        // With a target set the steps slow down: from init_dur 0.1 and weaken 0.02, later
        // durations are 0.12, 0.14 and so on, capped at 5 seconds below; without a target every
        // step uses init_dur.
        if(!string.IsNullOrEmpty(targetName))
        {
            cur_dur += weaken;
        }
        else
        {
            cur_dur = init_dur;
        }

        mAniList[(mCurrentIndex + 1) % mAniList.Count].from = new Vector3(0f, 0f, 0f);
        mAniList[(mCurrentIndex + 1) % mAniList.Count].to = new Vector3(0f, 164f, 0f);
        mAniList[(mCurrentIndex + 1) % mAniList.Count].duration = Mathf.Min( cur_dur,5f);

        mAniList[(mCurrentIndex) % mAniList.Count].from = new Vector3(0f, -164f, 0f);
        mAniList[(mCurrentIndex) % mAniList.Count].to = new Vector3(0f, 0f, 0f);
        mAniList[(mCurrentIndex) % mAniList.Count].duration = Mathf.Min(cur_dur,5f);

        NextShow();
    }

    /// <summary>
    /// 更新纹理
    /// </summary>
    void NextShow()
    {
        ++mCurrentIndex;
        // Both indexes wrap by modulo, so with two sprites the one being filled alternates each
        // step.
        SpriteList[(mCurrentIndex + 1) % SpriteList.Length].spriteName = mSpriteName[mCurrentIndex % mSpriteName.Count];
        SpriteList[(mCurrentIndex + 1) % SpriteList.Length].MakePixelPerfect();
        for(int i=0;i<mAniList.Count;++i)
        {
            mAniList[i].ResetToBeginning();
            mAniList[i].PlayForward();
        }
    }

    public void Reset()
    {
        // Clears the target and restores the default slowdown, then starts another step.
        targetName = string.Empty;
        weaken = 0.02f;
        NextShow();
    }

    public string GetCurrentSprite()
    {
        return mSpriteName[mCurrentIndex % mSpriteName.Count];
    }

    /// <summary>
    /// 滚动的初始值
    /// </summary>
    public int SetNum
    {
        set 
        {
            if(SpriteList != null && SpriteList.Length >= 2)
            {
                SpriteList[0].spriteName = value.ToString();
                // A value of 9 gives "0" for the second sprite.
                SpriteList[1].spriteName = (value + 1 <= 9) ? (value + 1).ToString() : "0";
            }
        }
    }

    /// <summary>
    /// 设置滚动目标
    /// </summary>
    /// <param name="num"></param>
    public void GoToName(uint num)
    {
        targetName = num.ToString();
    }


    /// <summary>
    /// 检测是否滚到目标
    /// </summary>
    /// <returns></returns>
    private bool CheckTarget()
    {
        if(string.IsNullOrEmpty(targetName))
        {
            return false;
        }

        // Matches only when the sprite just filled shows exactly the decimal string of the
        // GoToName value, e.g. 7 gives "7".
        if(SpriteList[(mCurrentIndex + 1) % SpriteList.Length].spriteName != targetName)
        {
            return false;
        }

        return true;
    }
}
