/*
 * Switches its first child on within a squared distance of 150000 (about 387 units) from the main
 * camera and off beyond it, skipping every third frame; one threshold serves both directions.
 */
using UnityEngine;

public class GamePropsEffectControl : MonoBehaviour 
{
    Transform cacheTrans;
    void Awake()
    {
        cacheTrans = transform.GetChild(0);
    }
	void Update () 
    {
        if (Camera.main == null || Time.frameCount % 3 == 0) return;
        if (!cacheTrans.gameObject.activeSelf)
        {
            if ((cacheTrans.position - Camera.main.transform.position).sqrMagnitude < 150000f)
            {
                cacheTrans.gameObject.SetActive(true);
            }
        }
        if (cacheTrans.gameObject.activeSelf)
        {
            if ((cacheTrans.position - Camera.main.transform.position).sqrMagnitude > 150000f)
            {
                cacheTrans.gameObject.SetActive(false);
            }
        }
	}
}
