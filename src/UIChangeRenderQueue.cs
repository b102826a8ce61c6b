using UnityEngine;

/// <summary>
/// Runs in edit mode too, so the queue override shows in the editor without entering play mode.
/// </summary>
[ExecuteInEditMode]
public class UIChangeRenderQueue : MonoBehaviour
{
    public bool runOnlyOnce = false;
    public int renderQueue = 3000;//Geometry (default): 2000  AlphaTest: 2450   Transparent: 3000  Overlay: 4000

    void Start()
    {
        ChangeRenderQueue();
    }

    void Update()
    {
        ChangeRenderQueue();
    }

    void ChangeRenderQueue()
    {
        // With runOnlyOnce set in play mode, Start sets the queue once and the component disables
        // itself, so Update never runs.
        if (runOnlyOnce && Application.isPlaying)
        {
            enabled = false;
        }
        if (renderer != null && renderer.sharedMaterial != null)
        {
            // This writes to the shared material, so every renderer using that material gets the
            // same queue.
            renderer.sharedMaterial.renderQueue = renderQueue;
        }
    }
}
