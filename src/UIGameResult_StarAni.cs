/*
 * Lays out the star slots on an arc around CenterPos, with the middle slot largest. After a delay
 * that matches the star reveal, it shows either the full cup or the gray cup, then reports
 * completion through the stored callback. SetStar drives the sequence: it hides unearned stars,
 * positions the slots, stores the callback and starts the cup coroutine, which starts a second
 * short wait before the callback.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 游戏单局奖杯动画表现
/// </summary>
public class UIGameResult_StarAni : MonoBehaviour
{
    /// <summary>
    /// 奖杯动画节点
    /// </summary>
    public GameObject mCupNode;
    public GameObject mCupGrayNode;

    /// <summary>
    /// star节点列表
    /// </summary>
    public GameObject[] mStarList;

    public GameObject[] mStarBackList;

    /// <summary>
    /// 回调
    /// </summary>
    private RegistFunction m_Callback;


    public Transform CenterPos;
    public Transform LookPos;
    public float RadiuDistance;
    
    public float RefreshAngle = 22.5f;

    /// <summary>
    /// Both cups start hidden; WaitShowCupAni later reveals one of them.
    /// </summary>
    void Awake()
    {
        mCupNode.SetActive(false);
        mCupGrayNode.SetActive(false);
    }

    /// <summary>
    /// 设置星级
    /// </summary>
    /// <param name="Star">显示的星级数</param>
    /// <param name="MaxStar">总星级数</param>
    public void SetStar(RegistFunction Callback, int Star = 5, int MaxStar = 5)
    {
        // Only hides stars at or past the earned count or MaxStar; it never re-activates a star,
        // so the rest keep their current active state.
        for (int i = 0; i < mStarList.Length; ++i)
        {
            if (Star <= i || MaxStar <= i)
            {
                mStarList[i].SetActive(false);
            }
        }

        RefreshStarPosWithCount(MaxStar);

        this.m_Callback = Callback;

        //显示奖杯
        StartCoroutine(WaitShowCupAni(Mathf.Min(Star, MaxStar), MaxStar));
    }


    private IEnumerator WaitShowCupAni(int StarCount  ,int MaxStar)
    {

        // Waits 0.18 s per earned star, the same spacing as the star sounds scheduled in
        // RefreshStarPosWithCount, so 3 stars wait 0.54 s; the full cup shows only when every star
        // was earned.
        yield return new WaitForSeconds(StarCount * 0.18f);
        if (StarCount >= MaxStar) {
            mCupNode.SetActive(true);
        } else {
            mCupGrayNode.SetActive(true);
        }
        
        StartCoroutine(WaitShowCupAniOver());
    }

    private IEnumerator WaitShowCupAniOver()
    {
        yield return new WaitForSeconds(0.20f);

        if (this.m_Callback != null)
        {
            this.m_Callback(null);
        }
    }



    // 刷新每个星的位置
    private void RefreshStarPosWithCount(int MaxStar)
    {
        for (int i = 0; i < mStarBackList.Length; ++i)
        {
            if (MaxStar >= i+1)
            {
                mStarBackList[i].gameObject.SetActive(true);
                // Invoke calls by method name string, so renaming playStarSound silently breaks
                // it; slot i's sound plays 0.18·i s after this call, the first at once.
                Invoke("playStarSound", 0.18f * i);
            }
            else
            {
                mStarBackList[i].gameObject.SetActive(false);
            }
        }

        //每个星之间旋转RefreshAngle度
        float Anger = - ((MaxStar - 1) * RefreshAngle) / 2.0f;

        // The arc is centred on 0°: with MaxStar 5 and RefreshAngle 22.5 the start is -45°, giving
        // -45, -22.5, 0, 22.5 and 45.
        for (int i = 0; i < MaxStar; ++i)
        {
            float offAngle = Anger + i * RefreshAngle;
            //指定角度绕相应的坐标轴旋转
            Vector3 Pos = new Vector3(Mathf.Sin(offAngle / 180.0f * Mathf.PI) * RadiuDistance, Mathf.Cos(offAngle / 180.0f * Mathf.PI) * RadiuDistance, 0.0f) + CenterPos.position;
            // Angle 0 lands straight above CenterPos (sin gives x, cos gives y), with negative
            // angles to the left, all at RadiuDistance.
            mStarBackList[i].transform.position = Pos;
            mStarList[i].transform.position = Pos;
            // Scale is a base plus 0.2 per step from the nearer end, using integer division:
            // MaxStar 5 gives base 0.6 and scales 0.6, 0.8, 1.0, 0.8, 0.6; MaxStar 4 gives 0.6,
            // 0.8, 0.8, 0.6.
            mStarBackList[i].transform.localScale =  Vector3.one * ((MaxStar % 2) * 0.2f + 0.8f - 0.2f * ((MaxStar - 1) / 2) + (i > MaxStar / 2 -1 ? MaxStar - i -1:i) * 0.2f);
            // The star's tween grows to its slot's scale; the reset rewinds it so it replays from
            // its start value.
            mStarList[i].GetComponent<TweenScale>().to = mStarBackList[i].transform.localScale;
            mStarList[i].GetComponent<TweenScale>().ResetToBeginning();
        }
    }

    private void playStarSound()
    {
        SoundManager.Singleton().m_SoundEffect.Play("FinishGameStar");
    }

    /// <summary>
    /// Editor aid that draws the arc radius when CenterPos is set.
    /// </summary>
    void OnDrawGizmos()
    {
        if (CenterPos != null && RadiuDistance > 0.01)
        {
            Gizmos.DrawWireSphere(CenterPos.position, RadiuDistance);
        }
    }
}
