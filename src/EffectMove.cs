/*
 * Scrolls the renderer's main texture offset along V by one unit per second.
 */
using UnityEngine;

public class EffectMove : MonoBehaviour
{
    void Update()
    {
        this.GetComponent<Renderer>().material.mainTextureOffset += new Vector2(0f, Time.deltaTime);
    }
}
