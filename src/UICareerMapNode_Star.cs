/*
 * Draws a level node's star row. It places MaxStar star slots on an arc around CenterPos, switches
 * the number labels between the full-marks and normal styles, and shows one filled star per earned
 * star. When animation is requested, ShowStarAni starts the star tweens and a coroutine. After a
 * delay scaled by the star count, that coroutine reveals the full-marks sprite and label and then
 * invokes the stored callback. m_Callback and m_CurrentMaxStar are stored on each call so the
 * coroutine can read them later; calling again before it finishes replaces them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UICareerMapNode_Star : MonoBehaviour 
{
    public UISpriteAnimation m_FiveStarAni;
    public TweenScale[] m_ShowStarAni;
    public UISprite[] m_ShowStarBack;
    public UISprite m_FiveStarSprite;
    public UISprite m_NorStarSprite;

    /// <summary>
    /// Set on each ShowStarAni call and invoked only after a full-marks animation finishes; it is
    /// not called when the stars fall short.
    /// </summary>
    private RegistFunction m_Callback;

    public UILabel m_IndexLabel;
    public UILabel m_NorLabel;

    /// <summary>
    /// Kept so that WaitShowStarAniOver, which runs later, compares against the max of the most
    /// recent call.
    /// </summary>
    public int m_CurrentMaxStar;

    public Transform CenterPos;

    public Transform LookPos;

    public float RadiuDistance;

    /// <summary>
    /// Degrees between neighbouring stars on the arc.
    /// </summary>
    public float RefreshAngle = 22.5f;
    public void ShowStarAni(int IndexID,int StarCount,int MaxStar, bool IsPlayAni = false, RegistFunction Callbcak = null)
    {
        RefreshStarPosWithCount(MaxStar);
        m_Callback = Callbcak;
        m_CurrentMaxStar = MaxStar;
        m_IndexLabel.text = IndexID + string.Empty ;
        m_NorLabel.text = IndexID + string.Empty ;
        // Full marks: the plain star and the normal label are hidden. The index label is shown now
        // unless animating, in which case the coroutine reveals it at the end.
        if (StarCount >= MaxStar)
        {
            m_NorStarSprite.gameObject.SetActive(false);
            m_IndexLabel.gameObject.SetActive(true);
            m_NorLabel.gameObject.SetActive(false);
            if (IsPlayAni)
            {
                m_IndexLabel.gameObject.SetActive(false);
            }
        }
        else
        {
            m_IndexLabel.gameObject.SetActive(false);
            m_NorLabel.gameObject.SetActive(true);
        }
        if (!IsPlayAni && StarCount >= MaxStar)
        {
            m_FiveStarSprite.enabled = true;
        }
        // A slot is filled only when its index is below both StarCount and MaxStar, so a StarCount
        // above MaxStar is capped; StarCount 4 with MaxStar 3 fills slots 0 to 2.
        for (int index = 0; index < m_ShowStarAni.Length; index ++)
        {
            if (index < StarCount && index < MaxStar)
            {
                m_ShowStarAni[index].gameObject.SetActive(true);
                if (IsPlayAni)
                {
                    m_ShowStarAni[index].PlayForward();
                    m_ShowStarAni[index].ResetToBeginning();
                }
            }
            else
            {
                m_ShowStarAni[index].gameObject.SetActive(false);
            }
        }
        if (IsPlayAni)
        {
            StartCoroutine(WaitShowStarAniOver(StarCount));
        }
    }
    IEnumerator WaitShowStarAniOver(int StarCount)
    {
        // The delay is 0.12 s per star, so 6 stars wait 0.72 s, then 0.4 s more before the label
        // and callback.
        yield return new WaitForSeconds(StarCount * 0.12f);
        if (StarCount >= m_CurrentMaxStar)
        {
            m_FiveStarSprite.enabled = true;
            m_FiveStarSprite.GetComponent<TweenScale>().PlayForward();
            m_FiveStarAni.enabled = true;
            yield return new WaitForSeconds(0.4f);
            m_IndexLabel.gameObject.SetActive(true);
            if (m_Callback != null)
            {
                m_Callback(null);
            }
        }
    }
    private void RefreshStarPosWithCount(int MaxStar)
    {
        for (int index = 0; index < m_ShowStarBack.Length; index ++)
        {
            // Background slots beyond MaxStar are hidden; MaxStar 3 keeps slots 0 to 2.
            if (MaxStar >= index + 1)
            {
                m_ShowStarBack[index].gameObject.SetActive(true);
            }
            else
            {
                m_ShowStarBack[index].gameObject.SetActive(false);
            }
        }
        // The start angle makes the arc symmetric about 180 degrees, which is straight below
        // CenterPos since sin 180 is 0 and cos 180 is -1. MaxStar 6 with 22.5 starts at 236.25 and
        // steps down by 22.5 to 123.75.
        float CenterVec3 = 180 + (MaxStar - 1) * RefreshAngle / 2;
        // MaxStar must not exceed the length of either array, because both are indexed here.
        for (int index = 0; index < MaxStar; index ++)
        {
            float thisRefreshPos = CenterVec3 - index * RefreshAngle ;
            // Dividing by 57.29578 turns degrees into the radians that Mathf.Sin and Mathf.Cos
            // take. The x value uses sine and y uses cosine, so angles are measured from the +y
            // axis.
            Vector3 refreshPos = new Vector3(Mathf.Sin(thisRefreshPos / 57.29578f) * RadiuDistance, Mathf.Cos(thisRefreshPos / 57.29578f) * RadiuDistance, 0) + CenterPos.position;
            m_ShowStarBack[index].transform.position = refreshPos ;
            m_ShowStarAni[index].transform.position = refreshPos ;
            
            // Points each slot's up axis at LookPos, and the filled star copies it, so both stay
            // aligned and fan out around the arc.
            m_ShowStarBack[index].transform.up = LookPos.position - m_ShowStarAni[index].transform.position;

            m_ShowStarAni[index].transform.up = m_ShowStarBack[index].transform.up;
        }
    }
    void OnDrawGizmos()
    {
        // Editor aid showing the arc radius whenever a centre is set.
        if (CenterPos != null && RadiuDistance > 0.01  )
        {
            Gizmos.DrawWireSphere(CenterPos.position, RadiuDistance);
        }
    }
}
