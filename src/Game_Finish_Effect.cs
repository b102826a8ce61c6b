/*
 * Plays this object's audio AudioFixTime seconds after each enable, and hides stars beyond the
 * given count.
 */
using UnityEngine;
using System.Collections;

public class Game_Finish_Effect : MonoBehaviour
{
    public GameObject mStarNode;
    public GameObject[] mStarList;
    public float AudioFixTime = 0.1f;

    void OnEnable()
    {
        StartCoroutine(WaitPlay());
    }

    IEnumerator WaitPlay()
    {
        yield return new WaitForSeconds(AudioFixTime);
        gameObject.audio.Play();
    }

    public void SetStar(int Star = 5)
    {
        for (int i = 0; i < mStarList.Length; i++)
        {
            // Stars at index Star and above are hidden; for example Star = 3 hides indexes 3 and
            // 4. Stars hidden by an earlier call are never shown again.
            if (Star <= i)
            {
                mStarList[i].SetActive(false);
            }
        }
    }

    public void CloseStar()
    {
        mStarNode.SetActive(false);
    }
}
