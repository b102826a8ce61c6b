/*
 * Shows a level node in one of three states: locked; just unlocked, with an effect, a sound and a
 * delayed index label; or already open with the label visible. Star background slots are laid out
 * on an arc around CenterPos, each turned to face LookPos.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UICareerMapNode_UnLock : Controller
{
    public GameObject m_UnLockEffect;
    public GameObject m_UnlockSprite;
    public GameObject m_LockSprite;

    public UILabel m_IndexLabel;

    public UISprite[] m_ShowStarBack;
    private uint m_LevelID;

    public Transform CenterPos;

    public Transform LookPos;

    public float RadiuDistance;

    public float RefreshAngle = 22.5f;
    public void SetShowAni(int LevelIndex , int MaxStar, ECareerMapNodeType LockIndex, uint levelID)
    {
        m_LevelID = levelID;
        RefreshStarPosWithCount(MaxStar);
        m_IndexLabel.text = string.Empty + LevelIndex;
        // Only Lock and UnLock are handled separately; every other node type falls to the final
        // branch and shows the label at once.
        if (LockIndex == ECareerMapNodeType.Lock)
        {
           
            m_UnlockSprite.SetActive(false);
            m_IndexLabel.gameObject.SetActive(false);
            m_LockSprite.gameObject.SetActive(true);

        }
        else if (LockIndex == ECareerMapNodeType.UnLock)
        {
            m_UnlockSprite.SetActive(true);
            m_IndexLabel.gameObject.SetActive(false);
            m_LockSprite.gameObject.SetActive(false);

            // WaitUnLockEffect turns the effect off again, so it must be switched on before that
            // coroutine starts.
            m_UnLockEffect.SetActive(true);

            SoundManager.Singleton().m_SoundEffect.Play("Sound_Unlock");
            StartCoroutine(WaitUnLockEffect());
        }
        else 
        {
          
            m_UnlockSprite.SetActive(true);
            m_IndexLabel.gameObject.SetActive(true);
            m_LockSprite.gameObject.SetActive(false);

        }
    }
    IEnumerator WaitUnLockEffect()
    {
        // The label appears 0.6 s in, and the effect is hidden at 1.2 s.
        yield return new WaitForSeconds(0.6f);
        m_IndexLabel.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.6f);
  
        m_UnLockEffect.SetActive(false);
    }

    private void RefreshStarPosWithCount(int MaxStar)
    {
        for (int index = 0; index < m_ShowStarBack.Length; index++)
        {
            if (MaxStar >= index + 1)
            {
                m_ShowStarBack[index].gameObject.SetActive(true);
            }
            else
            {
                m_ShowStarBack[index].gameObject.SetActive(false);
            }
        }
        // MaxStar 5 with 22.5 degrees starts at 225 and steps down to 135, centred on 180,
        // directly below CenterPos.
        float CenterVec3 = 180 + (MaxStar - 1) * RefreshAngle / 2;
        // MaxStar must not exceed m_ShowStarBack.Length.
        for (int index = 0; index < MaxStar; index++)
        {
            float thisRefreshPos = CenterVec3 - index * RefreshAngle;
            // Dividing the degrees by 57.29578 gives the radians that the sine and cosine take.
            Vector3 refreshPos = new Vector3(Mathf.Sin(thisRefreshPos / 57.29578f) * RadiuDistance, Mathf.Cos(thisRefreshPos / 57.29578f) * RadiuDistance, 0) + CenterPos.position;
            m_ShowStarBack[index].transform.position = refreshPos;

            m_ShowStarBack[index].transform.up = LookPos.position - m_ShowStarBack[index].transform.position;
        }
    }
    void OnDrawGizmos()
    {
        if (CenterPos != null && RadiuDistance > 0.01)
        {
            Gizmos.DrawWireSphere(CenterPos.position, RadiuDistance);
        }
    }
}
