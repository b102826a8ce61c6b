/*
 * Makes particle renderers under an NGUI panel follow that panel's clipping. Start collects child
 * renderers whose material uses the AdditiveBlend(Clip) shader and caches the panel. Each
 * LateUpdate, when the panel clips, SetClipping writes the panel's clip range and softness into
 * those materials.
 */
using UnityEngine;
using System.Collections.Generic;
public class UIParticalCulled : MonoBehaviour
{
    UIDrawCall mDrawCall;
    List<Renderer> mCulledPartical = new List<Renderer>();
    UIPanel mCurrentPanel;
    void Start()
    {
        // Renderers are collected once, so ones added later are not clipped.
        Renderer[] m = transform.GetComponentsInChildren<Renderer>();
        for (int i = 0; i < m.Length; ++i)
        {
            if (m[i].material.shader.name == "AdditiveBlend(Clip)")
            {
                mCulledPartical.Add(m[i]);
            }
        }
        mCurrentPanel = gameObject.GetComponent<UIPanel>();
    }
    void LateUpdate()
    {
        int index = 0;
        if (mCurrentPanel != null)
        {
            if (mCurrentPanel.hasClipping)
            {
                float rad = 0f;
                Vector4 cr = mCurrentPanel.drawCallClipRange;
                // The angle passed is always zero, so the sine and cosine written are 0 and 1.
                SetClipping(index++, cr, mCurrentPanel.clipSoftness, rad);
            }
        }
    }
    void SetClipping(int index, Vector4 cr, Vector2 soft, float angle)
    {
        angle *= -Mathf.Deg2Rad;
        Vector2 sharpness = new Vector2(1000.0f, 1000.0f);

        // Without softness the edge sharpness stays 1000; with softness it is extent over
        // softness, e.g. 200 over 20 gives 10.
        if (soft.x > 0f) sharpness.x = cr.z / soft.x;
        if (soft.y > 0f) sharpness.y = cr.w / soft.y;
        for (int i = 0; i < mCulledPartical.Count; ++i)
        {
            // The shader receives the clip center negated and divided by the extents, plus the
            // reciprocal extents.
            mCulledPartical[i].sharedMaterials[0].SetVector("_ClipRange0", new Vector4(-cr.x / cr.z, -cr.y / cr.w, 1.0f / cr.z, 1.0f / cr.w));
            mCulledPartical[i].sharedMaterials[0].SetVector("_ClipArgs0", new Vector4(sharpness.x, sharpness.y, Mathf.Sin(angle), Mathf.Cos(angle)));
        }
    }
}
