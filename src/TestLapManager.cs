/*
 * Logs HitTrigger whenever its HitTrigger method is called.
 */
using UnityEngine;

public class TestLapManager : MonoBehaviour
{
    void HitTrigger()
    {
        Debug.Log("HitTrigger");
    }
}
