/*
 * Widens a widget by half of the amount the camera's aspect exceeds OriginScale. Start computes
 * the width once, falling back to the Camera_0 layer's camera, and Update recomputes it only when
 * the aspect changes.
 */
using UnityEngine;

/// <summary>
/// This script widens a widget according to the aspect ratio of the camera that draws it.
/// </summary>

[ExecuteInEditMode]
public class UIStretch_Extend : MonoBehaviour
{
    private UIWidget m_Widget;
    private float m_RelativeSize = 1.0f;
    public float OriginScale = 4.0f/3.0f;
    public Vector2 OriginSize;
    void OnEnable()
    {
        Init();
    }
    void Init()
    {
        m_Widget = gameObject.GetComponent<UIWidget>();
        // Resetting m_RelativeSize to OriginScale on each enable makes Update recompute the width
        // whenever the aspect differs.
        m_RelativeSize = OriginScale;
    }
    void Start()
    {
        Init();
        Camera cam = NGUITools.FindCameraForLayer(gameObject.layer);
        if (cam == null)
        {
            cam = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("Camera_0"));
        }
        // With OriginScale 4/3 and aspect 16/9 the factor is (4/3 - 1)/2 + 1 = 7/6, so an
        // OriginSize.x of 1200 gives about 1400, truncated by the int cast.
        m_Widget.width = (int)(OriginSize.x * ((cam.aspect / OriginScale - 1) / 2 + 1));
        m_RelativeSize = cam.aspect;
    }
    void Update()
    {
        // Update has no fallback camera; with none on the widget's layer, the width is left as is.
        Camera cam = NGUITools.FindCameraForLayer(gameObject.layer);
        if (cam == null)
            return;
        if (m_RelativeSize == cam.aspect)
            return;
        m_Widget.width = (int)(OriginSize.x * ((cam.aspect / OriginScale - 1) / 2 + 1));
        m_RelativeSize = cam.aspect;
    }
}
